/*
 * Groups three direction vectors with a velocity component for each direction and an overall
 * speed.
 */
using UnityEngine;

public struct FirstPipelineValue
{
    public Vector3 left, up, front;
    public float frontVel, leftVel, upVel;
    public float speed;
}
