/*
 * Item categories for menus: wands, shoes, armor or collectables.
 */
using UnityEngine;

public enum menuType
{
	none = 0,
	wands = 1,
	shoes = 2,
	armor = 3,
	collectables = 4
}
