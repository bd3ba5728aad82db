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

	// no shoe of this version caps the speed at 72.5 %
	shoes_platform = none
}
