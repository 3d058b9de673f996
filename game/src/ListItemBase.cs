/*
 * Doubly linked list node whose Prev and Next links start out unset.
 */
using UnityEngine;

public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;

    public ListItemBase()
    {
        Prev = Next = null;
    }
}
