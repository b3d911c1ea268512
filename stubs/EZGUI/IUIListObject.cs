// Stand-in for EZ GUI's IUIListObject: what a UIScrollList holds (a component on the item's root object).
using UnityEngine;

public interface IUIListObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}
