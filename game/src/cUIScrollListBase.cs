/*
 * Holds a back-reference to the list item, set by UIListItem.SetIndex.
 */
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{
  public UIListItem ListItem;
  public cUIScrollListBase()
  {
  }
}
