// Stand-in for the EZ GUI add-on's scroll list and its entries: the list holds its items in order under its Mover child;
// scrolling only keeps the position value (nothing renders or clips).
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class UIScrollList : MonoBehaviour, IUIObject
{
	public bool activateWhenAdding = true;
	List<IUIListObject> items = new List<IUIListObject>();
	float scrollPos;

	GameObject IUIObject.gameObject { get { return gameObject; } }
	Transform IUIObject.transform { get { return transform; } }

	public int Count { get { return items.Count; } }
	public float ScrollPosition { get { return scrollPos; } set { scrollPos = value; } }

	public IUIListObject GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }

	public IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, items.Count); }
	public IUIListObject CreateItem(GameObject prefab, int position)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		IUIListObject item = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		if (item == null) { Debug.LogError("UIScrollList: prefab " + prefab.name + " has no list item"); Destroy(go); return null; }
		InsertItem(item, position);
		return item;
	}
	public IUIListObject CreateItemPara(GameObject prefab, string para)
	{
		IUIListObject item = CreateItem(prefab);
		if (item != null) item.Para = para;
		return item;
	}

	public void AddItem(IUIListObject item) { InsertItem(item, items.Count); }

	/// <summary>Inserts at position (the end when out of range) under the list's Mover child and renumbers.</summary>
	public void InsertItem(IUIListObject item, int position)
	{
		if (position < 0 || position > items.Count) position = items.Count;
		Transform mover = transform.Find("Mover");
		if (mover == null) { mover = new GameObject("Mover").transform; mover.parent = transform; mover.localPosition = Vector3.zero; }
		item.transform.parent = mover;
		if (activateWhenAdding) item.gameObject.SetActive(true);
		items.Insert(position, item);
		RepositionItems();
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count) return;
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy) Destroy(item.gameObject); else item.transform.parent = null;
		RepositionItems();
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0) RemoveItem(items.Count - 1, destroy);
		scrollPos = 0f;
	}

	/// <summary>Renumbers the items in list order.</summary>
	public void RepositionItems()
	{
		items.RemoveAll(i => (Object)i == null);
		for (int i = 0; i < items.Count; i++) items[i].Index = i;
	}

	public void ScrollListTo(float pos) { scrollPos = pos; }

	/// <summary>Moves to the item at once (the scroll time only animates).</summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= items.Count) return;
		scrollPos = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
	}
}

/// <summary>A list entry that is itself a button.</summary>
public class UIListItem : UIButton, IUIListObject
{
	public int Index { get; set; }
	public string Para { get; set; }
}

/// <summary>A list entry holding other controls as its children.</summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public int Index { get; set; }
	public string Para { get; set; }
	GameObject IUIObject.gameObject { get { return gameObject; } }
	Transform IUIObject.transform { get { return transform; } }
}
