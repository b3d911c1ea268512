// Stand-in for EZ GUI's UIScrollList: an ordered list of items parented under it, with a scroll position (no layout, no scrolling).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	List<IUIListObject> items = new List<IUIListObject>();
	float scrollPos;

	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = Mathf.Clamp01(value); }
	}

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, items.Count);
	}

	public IUIListObject CreateItem(GameObject prefab, int position)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		IUIListObject item = ListObjectOf(go);
		if (item == null)
		{
			Debug.LogError("Prefab \"" + prefab.name + "\" has no list item component suitable to be added to scroll list \"" + name + "\".");
			Destroy(go);
			return null;
		}
		InsertItem(item, position);
		return item;
	}

	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = ListObjectOf(itemGO);
		if (item == null)
		{
			Debug.LogWarning("GameObject \"" + itemGO.name + "\" does not contain any list item component suitable to be added to scroll list \"" + name + "\".");
			return;
		}
		AddItem(item);
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	public void InsertItem(IUIListObject item, int position)
	{
		item.transform.parent = transform;
		if (position >= items.Count)
			items.Add(item);
		else
			items.Insert(position, item);
	}

	public void RemoveItem(int index, bool destroy)
	{
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy)
			Destroy(item.gameObject);
		else
			item.transform.parent = null;
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		int index = items.IndexOf(item);
		if (index >= 0)
			RemoveItem(index, destroy);
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
			RemoveItem(items.Count - 1, destroy);
	}

	static IUIListObject ListObjectOf(GameObject go)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			if (b is IUIListObject)
				return (IUIListObject)b;
		}
		return null;
	}
}
