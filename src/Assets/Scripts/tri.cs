/*
 * Value type holding the three corner positions of a triangle.
 */
using UnityEngine;

public struct tri{
	public Vector3 v1;
	public Vector3 v2;
	public Vector3 v3;
	
	public tri (Vector3 p1, Vector3 p2, Vector3 p3){
		v1 = p1;
		v2 = p2;
		v3 = p3;
	}
}
