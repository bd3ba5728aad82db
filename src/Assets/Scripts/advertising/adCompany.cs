/*
 * Bit flags for ad networks and placements; the last two members each combine a Chartboost and a
 * Unity placement flag.
 */
using UnityEngine;

public enum adCompany
{
	none = 0,
	admob = 1 << 0,
	chartboost = 1 << 1,
	chartboostMainMenu = 1 << 2,
	chartboostLevelStart = 1 << 3,
	unity = 1 << 4,
	unityadsMainMenu = 1 << 5,
	unityadsLevelStart = 1 << 6,
	applovin = 1 << 7,

	chartboost_after_revive = chartboostLevelStart | unityadsLevelStart,
	chartboost_after_restart = chartboostMainMenu | unityadsMainMenu
}
