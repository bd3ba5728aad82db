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
	wand_stake = 1 << 11,

	// the effects that bonuses tests, one wand each
	spider_detect = wand_beacon,
	block_detect = wand_wand,
	saw_detect = wand_scepter,
	gate_lower = wand_staff,
	lock_open = wand_rod,
	spike_detect = wand_cane,
	block_slow = wand_dowel,
	arrow_slow = wand_femur,
	block_restore = wand_antenna,
	auto_revive = wand_stake
}
