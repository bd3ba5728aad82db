/*
 * States for the logo: none, centered, at the side, or hidden.
 */
using UnityEngine;

public enum logoState
{
	none = 0,
	center = 1,
	side = 2,
	hide = 3
}
