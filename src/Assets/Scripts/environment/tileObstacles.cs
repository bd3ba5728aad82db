/*
 * Bit flags for the obstacle kinds a tile can hold, one bit each from 1 to 19 with bit 0 unused,
 * so kinds can be ORed together.
 */
using UnityEngine;

public enum tileObstacles
{
	none = 0,
	blocks = 1 << 1,
	pits = 1 << 2,
	saws = 1 << 3,
	spikes = 1 << 4,
	spiders = 1 << 5,
	sword = 1 << 6,
	gates = 1 << 7,
	cracks = 1 << 8,
	blockFire = 1 << 9,
	chest_blue = 1 << 10,
	chest_red = 1 << 11,
	chest_gold = 1 << 12,
	chainsaws = 1 << 13,
	turbine = 1 << 14,
	webs = 1 << 15,
	spitters = 1 << 16,
	skeletons = 1 << 17,
	rivers = 1 << 18,
	conveyers = 1 << 19
}
