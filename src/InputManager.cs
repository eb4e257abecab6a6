using UnityEngine;

/// <summary>
/// Measures how long each input has been held, from the state the panels set in InputController.
/// </summary>
public class InputManager
{
	private bool[] pushed_ = new bool[(int)InputType.INPUT_TYPE_SIZE];
	private float[] pushStart_ = new float[(int)InputType.INPUT_TYPE_SIZE];

	/// <summary>
	/// Seconds the input has been held, 0 while it is not.
	/// </summary>
	public float GetKeyPushTime( InputType type )
	{
		int i = (int)type;
		if( !IsPushed( type ) )
		{
			pushed_[i] = false;
			return 0.0f;
		}
		if( !pushed_[i] )
		{
			pushed_[i] = true;
			pushStart_[i] = Time.time;
		}
		return Time.time - pushStart_[i];
	}

	/// <summary>
	/// Whether the input is on now.
	/// </summary>
	public bool IsPushed( InputType type )
	{
		InputController ic = InputController.Instance;
		switch( type )
		{
		case InputType.LEFT:	return ic.Left > 0.0f;
		case InputType.RIGHT:	return ic.Right > 0.0f;
		case InputType.UP:		return ic.Accel;
		case InputType.DOWN:	return ic.Break;
		case InputType.DRIFT:	return ic.Drift;
		case InputType.ITEM:	return ic.ItemSlot;
		}
		return false;
	}
}
