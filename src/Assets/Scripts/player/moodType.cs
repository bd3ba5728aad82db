/*
 * Sequential mood values, from none at 0 to bump at 6.
 */
using UnityEngine;

public enum moodType
{
	none = 0,
	hello = 1,
	happy = 2,
	sad = 3,
	info = 4,
	goodluck = 5,
	bump = 6
}
