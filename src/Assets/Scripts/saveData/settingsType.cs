/*
 * Bit flags for saved settings, bits 0 to 14; disableOrthoButClose is an alias with the same bit
 * as noOrtho.
 */
using UnityEngine;

public enum settingsType
{
	none = 0,
	music = 1 << 0,
	sound = 1 << 1,
	analytics = 1 << 2,
	beanboy = 1 << 3,
	junglemoose = 1 << 4,
	battery = 1 << 5,
	rate = 1 << 6,
	lowQuality = 1 << 7,
	noAds = 1 << 8,
	copyright = 1 << 9,
	fingerDrag = 1 << 10,
	fingerSensitivity = 1 << 11,
	noOrtho = 1 << 12,
	fingerTap = 1 << 13,
	screenOrientation = 1 << 14,

	disableOrthoButClose = noOrtho
}
