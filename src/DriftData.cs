/*
 * Holds data for one drift mark: four u and four v texture coordinates, a scale, an age counter
 * and two matrices.
 */
using UnityEngine;
using System.Collections.Generic;

public class DriftData {
	// We could use DoubleSizedArray or List, but they
	// are way too slow.
	// They are way too slow because they are somehow
	// allocating memory even if the number of elements doesn't increase
	// hereby we're using a simpler array which guarantees that there will
	// not be an allocation
	
	public float[] tu = new float[4];
	public float[] tv = new float[4];
	public float scale;
	public Matrix4x4 trans;
	public uint age;
	public Matrix4x4 finalTrans;
	
}
