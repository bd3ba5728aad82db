/*
 * A hole is a position plus holeDir flags, which can combine several directions.
 */
using UnityEngine;

public enum holeDir
{
	none,
	left = 1 << 0,
	right = 1 << 1,
	front = 1 << 2,
	back = 1 << 3
}

public struct hole
{
	public Vector3 pos;
	public holeDir dir;
}
