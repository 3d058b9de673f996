/*
 * List item that records its index and, when the index changes, registers itself on its target's
 * scroll list component.
 */
using UnityEngine;

public class UIListItem : ListItemBase
{
    public int Index;
    public GameObject Target;
	
  public UIListItem()
  {
    this.Index = -1;
    this.Target = (GameObject) null;
  }
	
  public void SetIndex(int index)
  {
    // An unchanged index returns early, so the target is not updated again.
    if(this.Index == index)

      return;

    this.Index = index;


    // With no target, only the index is stored.
    if(!((Object) this.Target != (Object) null))

      return;

    cUIScrollListBase component = (cUIScrollListBase) this.Target.GetComponent<cUIScrollListBase>();

    component.ListItem = this;
  }
}
