/*
 * Character animation identifiers with explicit values from 0 to 15.
 */
using UnityEngine;

public enum CharacterAnimation
{
	IDLE = 0,
	TURN_LEFT = 1,
	TURN_RIGHT = 2,
	TURN_BACK_LEFT = 3,
	TURN_BACK_RIGHT = 4,
	LOOK_BACK_LEFT = 5,
	LOOK_BACK_RIGHT = 6,
	BOOST = 7,
	SMALL_ACCIDENT = 8,
	BIG_ACCIDENT = 9,
	ATTACK = 10,
	ITEM_SUCCESS = 11,
	CAPTURED_BUBBLE = 12,
	WIN_GAME = 13,
	LOSE_GAME = 14,
	ATTACK_SUCCESS = 15,
	/// <summary>
	/// SIZE is 16, the count of animations listed above it.
	/// </summary>
	SIZE = 16,
}
