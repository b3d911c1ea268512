// Stand-in for EZ GUI's UIListItemContainer: a scroll list item whose children are ordinary controls.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}
