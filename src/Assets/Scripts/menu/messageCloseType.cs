/*
 * Bit flags for conditions that close a message, bits 1 to 6, so several can combine.
 */
using UnityEngine;

public enum messageCloseType
{
	none = 0, //no close messages
	rotate = 1 << 1,
	changeTile = 1 << 2,
	wait5 = 1 << 3,
	wait3 = 1 << 4,
	waitShort = 1 << 5,
	changeY = 1 << 6,
}
