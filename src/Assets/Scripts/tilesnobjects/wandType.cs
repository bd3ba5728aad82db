/*
 * Bit flags for wand kinds, one bit each from bit 1 to bit 11, with bit 0 unused.
 */
using UnityEngine;

public enum wandType
{
	none = 0,
	wand_beacon = 1 << 1,
	wand_wand = 1 << 2,
	wand_scepter = 1 << 3,
	wand_staff = 1 << 4,
	wand_rod = 1 << 5,
	wand_torch = 1 << 6,
	wand_cane = 1 << 7,
	wand_dowel = 1 << 8,
	wand_femur = 1 << 9,
	wand_antenna = 1 << 10,
	wand_stake = 1 << 11
}
