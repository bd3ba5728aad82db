using UnityEngine;

public enum shoeType
{
	none = 0,
	shoes_soles = 1 << 1,
	shoes_heels = 1 << 2,
	shoes_sandals = 1 << 3,
	shoes_sabatons = 1 << 4,
	shoes_boots = 1 << 5,
	shoes_shoe = 1 << 6,
	shoes_mukluk = 1 << 7,
	shoes_cleats = 1 << 8,
	shoes_crampons = 1 << 9,
	shoes_loafers = 1 << 10,
	shoes_hightops = 1 << 11,

	// the effects that bonuses, player and animatedObstacle test, one shoe each
	web_immune = shoes_soles,
	prog_gate = shoes_heels,
	crack_break = shoes_sandals,
	prog_spike = shoes_sabatons,
	shoes_steel = shoes_sabatons,
	duck = shoes_sabatons,
	jump_boots = shoes_boots,
	lava_immune = shoes_mukluk,
	oneblock_immune = shoes_cleats,
	log_immune = shoes_crampons,
	walkslower = shoes_loafers,
	water_immune = shoes_hightops,
	shoes_platform = none
}
