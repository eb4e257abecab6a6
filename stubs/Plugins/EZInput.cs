// Stand-in for the EZ GUI add-on: input records, delegates and the control interfaces its widgets share.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

/// <summary>One pointer event as a control receives it.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public INPUT_EVENT evt;
}

/// <summary>Keyboard state a text field reports with its text.</summary>
public struct KEYBOARD_INFO
{
}

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

/// <summary>An entry of a UIScrollList.</summary>
public interface IUIListObject : IUIObject
{
	int Index { get; set; }
	string Para { get; set; }
}
