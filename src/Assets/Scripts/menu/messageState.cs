/*
 * States for a message: none, hidden, shown or shaking.
 */
using UnityEngine;

public enum messageState
{
	none = 0,
	hide = 1,
	show = 2,
	shake = 3
}
