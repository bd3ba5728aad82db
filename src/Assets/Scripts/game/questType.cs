/*
 * Bit flags for quest scrolls, one endless scroll and one per collectable name, starting at bit 1.
 */
using UnityEngine;

public enum questType
{
	none = 0,
	scroll_endless = 1 << 1,
	scroll_blade = 1 << 2,
	scroll_axe = 1 << 3,
	scroll_fang = 1 << 4,
	scroll_stone = 1 << 5,
	scroll_mechanism = 1 << 6,
	scroll_feather = 1 << 7,
	scroll_sage = 1 << 8,
	scroll_bow = 1 << 9,
	scroll_sphere = 1 << 10
}
