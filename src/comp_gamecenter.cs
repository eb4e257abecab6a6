/*
 * Finds the button named gamecenterBtn among its parent's children and sets that button's
 * scriptWithMethodToInvoke to this component, whose gamecenterBtn method logs and calls
 * TelvimexGameCenter.openLeaderBD.
 */
using System.Diagnostics;
using UnityEngine;

public class comp_gamecenter : MonoBehaviour
{
	private GameObject go;

	private Component[] btnArray;

	public UIButton Btn;

	private void Start()
	{
		this.go = base.transform.parent.gameObject;
		this.btnArray = this.go.GetComponentsInChildren(typeof(UIButton), true);
		for (int i = 0; i < this.btnArray.Length; i++)
		{
			UIButton uIButton = (UIButton)this.btnArray[i];
			if (uIButton.name == "gamecenterBtn")
			{
				this.Btn = uIButton;
				this.Btn.scriptWithMethodToInvoke = this;
			}
		}
	}

	public void gamecenterBtn()
	{
		UnityEngine.Debug.Log("_______gamecenter");
		TelvimexGameCenter.openLeaderBD();
	}
}
