/*
 * Holds one respawn point, a position and direction, both zero.
 */
using UnityEngine;
using KartGame.KartSystems;

public class RegenInfo
{
      public Vector3	position_  = new Vector3();
      public Vector3    direction_ = new Vector3();
}
