/*
 * Sequential states for a Game Center session: authentication, loading, submitting, reporting,
 * showing and error.
 */
using UnityEngine;

public enum gameCenterState
{
	none = 0,
	authenticated = 1,
	notAuthenticated = 2,
	init = 3,
	firstLoad = 4,
	submit = 5,
	secondLoad = 6,
	reported = 7,
	show = 8,
	error = 9,
	done = 10
}
