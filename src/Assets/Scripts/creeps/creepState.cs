/*
 * Sequential states for a creep: disabled, climbing, chasing, detouring or falling.
 */
using UnityEngine;

public enum creepState
{
	disabled = 0,
	climb = 1,
	chase = 2,
	detour = 3,
	fall = 4
}
