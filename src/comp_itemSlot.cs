using UnityEngine;

/// <summary>
/// The item slot of an item race: itemName shows the item the player's kart holds, and pressing
/// itemSlotBtn sets InputController.ItemSlot, which the kart takes to use the item on its next drive.
/// </summary>
public class comp_itemSlot : MonoBehaviour
{
	GameObject go;
	Component[] btnArray;
	Component[] spriteTextArray;
	SpriteText itemName;

	void Start()
	{
		go = transform.parent.gameObject;
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

		for (int i = 0; i < btnArray.Length; ++i)
		{
			if (btnArray[i].name == "itemSlotBtn")
				((UIButton)btnArray[i]).AddInputDelegate(itemSlotDelegate);
		}
		for (int i = 0; i < spriteTextArray.Length; ++i)
		{
			if (spriteTextArray[i].name == "itemName")
				itemName = (SpriteText)spriteTextArray[i];
		}
		InputController.Instance.ItemSlot = false;
	}

	private void itemSlotDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			InputController.Instance.ItemSlot = true;
	}

	void Update()
	{
		GoPlayKart kart = KartManager.Instance.goPlayKart_;
		itemName.Text = (kart == null || kart.item_ == GameItem.NONE) ? string.Empty : kart.item_.ToString();
	}
}
