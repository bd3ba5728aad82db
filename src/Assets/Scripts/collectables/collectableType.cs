/*
 * Bit flags for collectable kinds; values skip bit 0 and jump from bit 9 to bit 21.
 */
using UnityEngine;

public enum collectableType
{
	none = 0,
	blade = 1 << 1,
	axe = 1 << 2,
	fang = 1 << 3,
	stone = 1 << 4,
	mechanism = 1 << 5,
	feather = 1 << 6,
	sage = 1 << 7,
	bow = 1 << 8,
	sphere = 1 << 9,
	shrunkenHead = 1 << 21,
	chicken = 1 << 22,
	mmo = 1 << 23,
	bitcoin = 1 << 24,
	dank = 1 << 25
}
