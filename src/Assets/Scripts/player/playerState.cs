/*
 * Player states; stand shares value 0 with none, so the two compare equal.
 */
using UnityEngine;

public enum playerState
{
	none = 0,
	run = 1,
	bump = 2,
	fall = 3,
	trip = 4,
	portal = 5,
	read = 6,
	dead = 7,
	stand = none
}
