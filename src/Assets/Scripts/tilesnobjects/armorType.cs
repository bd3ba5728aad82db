/*
 * Bit flags for armor kinds, one bit each from 1 to 22 with bit 0 unused; the largest, 1 << 22,
 * fits the default int underlying type.
 */
using UnityEngine;

public enum armorType
{
	none = 0,
	armor_bone = 1 << 1,
	armor_hood = 1 << 2,
	armor_cape = 1 << 3,
	armor_obsidian = 1 << 4,
	armor_chainmail = 1 << 5,
	armor_smock = 1 << 6,
	armor_tinfoil = 1 << 7,
	armor_plated = 1 << 8,
	armor_cloak = 1 << 9,
	armor_bear = 1 << 10,
	armor_bunny = 1 << 11,
	armor_cat = 1 << 12,
	armor_dog = 1 << 13,
	armor_bat = 1 << 14,
	armor_lobster = 1 << 15,
	armor_chicken = 1 << 16,
	armor_fish = 1 << 17,
	armor_space = 1 << 18,
	armor_spider = 1 << 19,
	armor_pig = 1 << 20,
	armor_devil = 1 << 21,
	armor_robot = 1 << 22
}
