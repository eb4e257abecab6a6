// Stand-in for the EZ GUI add-on's controls (buttons, radio buttons, toggles, slider, text field). Nothing renders;
// Tap() (not EZ GUI API) does what a touch does: PRESS then TAP to the input delegates, calling methodToInvoke on whenToInvoke;
// Press() and Release() (not EZ GUI API) split a touch that is held over frames; UISlider.Drag (not EZ GUI API) drags its knob.
// Controls carry a Collider, as EZ GUI adds one; a disabled one takes no touch.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public string text = "";
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	EZInputDelegate inputDelegate;
	EZValueChangedDelegate changeDelegate;

	public virtual string Text { get { return text; } set { text = value ?? ""; } }
	GameObject IUIObject.gameObject { get { return gameObject; } }
	Transform IUIObject.transform { get { return transform; } }

	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

	/// <summary>Presses and releases the control as a touch would; a disabled control or collider takes no touch.</summary>
	public void Tap() { if (Touchable) { Touch(POINTER_INFO.INPUT_EVENT.PRESS); Touch(POINTER_INFO.INPUT_EVENT.TAP); } }

	/// <summary>The touch going down on the control (PRESS), held until Release (not EZ GUI API).</summary>
	public void Press() { if (Touchable) Touch(POINTER_INFO.INPUT_EVENT.PRESS); }

	/// <summary>The held touch let go on the control (TAP, as EZ GUI reports a touch released where it went down).</summary>
	public void Release() { if (Touchable) Touch(POINTER_INFO.INPUT_EVENT.TAP); }

	protected bool Touchable { get { return controlIsEnabled && (collider == null || collider.enabled); } }

	/// <summary>Tells the value-changed delegates that the control's value changed.</summary>
	protected void ValueChanged() { if (changeDelegate != null) changeDelegate(this); }

	protected void Touch(POINTER_INFO.INPUT_EVENT evt)
	{
		OnInput(evt);
		POINTER_INFO ptr = new POINTER_INFO { evt = evt };
		if (inputDelegate != null) inputDelegate(ref ptr);
		if (evt == whenToInvoke) InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
	}

	protected virtual void OnInput(POINTER_INFO.INPUT_EVENT evt) { }

	/// <summary>Calls a parameterless method by name on the script, as EZ GUI's Invoke does; what it throws is logged, as the engine does.</summary>
	static void InvokeMethod(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method)) return;
		for (System.Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(script, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return;
		}
		Debug.LogError("methodToInvoke " + method + " not found on " + script.GetType().Name);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public bool disableHoverEffect;
}

/// <summary>Radio button: one of a group on, a tap turns it on. The group is the buttons under one parent
/// (useParentForGrouping) or those of one radioGroup number.</summary>
public class UIRadioBtn : AutoSpriteControlBase
{
	public bool disableHoverEffect;
	public bool defaultValue;
	public bool useParentForGrouping = true;
	public int radioGroup;
	bool btnValue, valueSet;

	public bool Value
	{
		get { return valueSet ? btnValue : defaultValue; }
		set
		{
			valueSet = true;
			btnValue = value;
			if (value && transform.parent != null)
				foreach (UIRadioBtn r in transform.root.GetComponentsInChildren<UIRadioBtn>(true))
					if (r != this && r.useParentForGrouping == useParentForGrouping && (useParentForGrouping ? r.transform.parent == transform.parent : r.radioGroup == radioGroup)) r.Value = false;
		}
	}

	protected override void OnInput(POINTER_INFO.INPUT_EVENT evt) { if (evt == POINTER_INFO.INPUT_EVENT.TAP) Value = true; }
}

/// <summary>Button that steps to its next named state on each tap.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public bool hideAtStart;
	public List<string> states = new List<string>();
	public int StateNum;

	public void SetToggleState(string stateName)
	{
		if (!states.Contains(stateName)) states.Add(stateName);
		StateNum = states.IndexOf(stateName);
	}

	protected override void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP) StateNum = (StateNum + 1) % Mathf.Max(states.Count, 2);
	}
}

public class UISlider : AutoSpriteControlBase
{
	public float Value;

	/// <summary>A finger pressing the knob, dragging it to a value (0..1) and letting it go: PRESS, the value change, DRAG, RELEASE.</summary>
	public void Drag(float to)
	{
		if (!Touchable) return;
		Touch(POINTER_INFO.INPUT_EVENT.PRESS);
		Value = Mathf.Clamp01(to);
		ValueChanged();
		Touch(POINTER_INFO.INPUT_EVENT.DRAG);
		Touch(POINTER_INFO.INPUT_EVENT.RELEASE);
	}
}

/// <summary>Text entry; its text is set by Text (the keyboard) and read by GetInputText.</summary>
public class UITextField : AutoSpriteControlBase
{
	public string GetInputText(ref KEYBOARD_INFO info) { return text; }
}
