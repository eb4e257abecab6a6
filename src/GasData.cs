/*
 * Record holding position, direction, speed, scale, integer alpha and age, kart direction and
 * speed, and a final matrix.
 */
using UnityEngine;
	

public struct GasData
{
	public Vector3 pos;
	public Vector3 dir;
	public float spd;
	public float scale;
	public int alpha;
	public int age;
	public Vector3 kartDir;
	public float kartDirSpeed;
	public Matrix4x4 finalTrans;
}
