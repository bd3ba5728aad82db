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

	// the names that wizardMessages reads
	dirChange = rotate,
	moveCloser = changeTile,
	timer20fpsBattery = wait5,
	timer30fpsBattery = none,
	quick = waitShort,
	horizontal = changeY,
	// closed by the bubble's button, or once the player leaves the tile
	clickButton = changeTile,
	wizardOK = none
}
