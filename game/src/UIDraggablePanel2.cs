/*
 * Extends the draggable panel into a recycling list that creates only enough row objects to cover
 * the clip area plus two, however many data items exist. The rows live in mList in display order
 * and are also chained through Prev and Next. When the panel moves, UpdateCurrentPosition works
 * out which data index should be first or last on screen, rotates one row between the ends and
 * asks mCallback to rebind rows whose index changed. Scroll bounds come from two hidden template
 * objects placed at the first and last item positions, not from the live rows. Init uses the
 * position stored in Start, and the vertical layout reads PositionY from each row's
 * TP406_SentenceMainGrid_New.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIDraggablePanel2 : UIDraggablePanel
{
    public UIGrid Grid;
    /// <summary>
    /// Number of data items, which can exceed the number of row objects.
    /// </summary>
    public int ItemCount;
    public GameObject TemplatePrefab;
    /// <summary>
    /// Hidden copies of TemplatePrefab marking the start and end of the content so the bounds span
    /// the whole data set.
    /// </summary>
    Transform mFirstTemplate;
    public Transform mLastTemplate;
    
    Vector3 mStartPosition;
    /// <summary>
    /// Reference point for the drag offset; Init resets it to the position captured in Start.
    /// </summary>
    Vector3 mFirstPosition;
    int mCurrentIndex;
    /// <summary>
    /// Drag offset seen on the previous update, compared with the new one to tell the scroll
    /// direction.
    /// </summary>
    Vector3 mPrevPosition;
    public delegate void ChangeIndexDelegate(UIListItem item, int index);
    public delegate int GetHeaderIndex(float position);
    public delegate int GetTailIndex(float position);
    ChangeIndexDelegate mCallback;
    GetHeaderIndex mGetHeaderIndex;
    GetTailIndex mGetTailIndex;
    /// <summary>
    /// Number of rows to build: how many cells fit in the clip area, plus two.
    /// </summary>
    int mMinMakeCount;
    /// <summary>
    /// Order here is display order; Head is the first element and Tail the last.
    /// </summary>
    List<UIListItem> mList = new List<UIListItem>();
    public List<UIListItem> List { get { return mList; } }
    public UIListItem Head
    {
        get { return mList.Count > 0 ? mList[0] : null; }
    }
    public UIListItem Tail
    {
        get { return mList.Count > 0 ? mList[mList.Count - 1] : null; }
    }

    /// <summary>
    /// Moves the last row to the front and relinks it; nothing happens with zero or one row.
    /// </summary>
    public void TailToHead()
    {
        var tail = Tail;
        if (tail == null) return;
        if (tail == Head) return;
        // Detaches the old tail from its predecessor so that row becomes the new end.
        if (tail.Prev != null) tail.Prev.Next = null;
        tail.Next = Head;
        tail.Prev = null;
        Head.Prev = tail;
        mList.RemoveAt(mList.Count - 1);
        mList.Insert(0, tail);
    }

    /// <summary>
    /// Mirror of TailToHead; with at least two rows head.Next is never null here.
    /// </summary>
    public void HeadToTail()
    {
        var head = Head;
        if (head == null) return;
        if (head == Tail) return;
        head.Next.Prev = null;
        head.Next = null;
        head.Prev = Tail;
        Tail.Next = head;
        mList.RemoveAt(0);
        mList.Add(head);
    }
    public override Bounds bounds
    {
        get
        {
            // Computed lazily from the two templates only; SetTemplate fills the cached value
            // directly.
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);
            }

            return mBounds;
        }
    }
    
    // 초기화 요기.
    // - awake설정.
    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        // Recorded here because Init copies it into mFirstPosition and mPrevPosition.
        mStartPosition = mTrans.localPosition;
    }
  
    // 초기화 요기.
    // - start설정.
    public void Init(int count, float totalHeight, ChangeIndexDelegate callback, GetHeaderIndex getHeaderIndex, GetTailIndex getTailIndex)
    {
        mCallback = callback;
        mGetHeaderIndex = getHeaderIndex;
        mGetTailIndex = getTailIndex;
        mFirstPosition = mStartPosition;
        mPrevPosition = mStartPosition;

        ItemCount = count;
        SetTemplate(count, totalHeight);
        RemoveAll();
        mList.Clear();


        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // A 600-high clip area with a cellHeight of 100 gives 6, plus 2 gives 8 rows; with
            // only 5 items, 5 are built.
            mMinMakeCount = (int)(panel.clipRange.z / Grid.cellWidth);
        }
        else
        {
            mMinMakeCount = (int)(panel.clipRange.w / Grid.cellHeight);
        }

        mMinMakeCount += 2;

        int max = Mathf.Min(count, mMinMakeCount);

        GameObject go = null;
        UIListItem prev = null;
        for (int i = 0; i < max; i++)
        {
            go = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            // Lets a drag that starts on a row move this panel.
            go.AddComponent<UIDragPanelContents>().draggablePanel = this;
            UIListItem item = new UIListItem();
            item.Target = go;
            item.SetIndex(i);
            mList.Add(item);
            item.Prev = prev;
            item.Next = null;
            if (prev != null) prev.Next = item;
            prev = item;
            // Binds data index i into the new row right away, so its PositionY is set before
            // UpdatePosition runs.
            mCallback(item, i);
        }

        // 초기화
        mCurrentIndex = 0;
        UpdatePosition();
    }
    
    // Template 설정.
    public void SetTemplate(int count, float totalHeight)
    {
        // 첫 Template
        if (mFirstTemplate == null)
        {
            GameObject go = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            go.SetActive(false);
            mFirstTemplate = go.transform;
        }

        // 마지막 template
        if (mLastTemplate == null)
        {
            GameObject go = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            go.SetActive(false);
            mLastTemplate = go.transform;
        }

        mFirstTemplate.localPosition = Vector3.zero;
        mLastTemplate.localPosition = Grid.arrangement == UIGrid.Arrangement.Horizontal ? new Vector3(Grid.cellWidth * (count - 1), 0.0f, 0.0f) :
                                                                                            new Vector3(0.0f, totalHeight, 0.0f);

        // The flag is set so the bounds getter returns this value instead of recomputing it.
        mCalculatedBounds = true;
        mBounds = NGUIMath.CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);

        Vector3 o = panel.CalculateConstrainOffset(bounds.min, bounds.max);

        // Springs the panel back inside the new bounds and rechecks the visible rows when the
        // spring finishes.
        SpringPanel.Begin(panel.gameObject, mTrans.localPosition + o, 13f, UpdateCurrentPosition);
    }
    
    // 크기 제거.
    // 탭 끝위치 보정.
    public override bool RestrictWithinBounds(bool instant)
    {
        // Offsets under 0.001 in length count as already inside.
        Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);

        if (constraint.magnitude > 0.001f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                SpringPanel.Begin(panel.gameObject, mTrans.localPosition + constraint, 13f, UpdateCurrentPosition);
            }
            else
            {
                // The call runs this class's MoveRelative override, so rows are recycled for the
                // jump too.
                MoveRelative(constraint);
                mMomentum = Vector3.zero;
                mScroll = 0f;
            }
            return true;
        }
        return false;
    }

    // 상속받아서 사용.  드래그량 조절할때마다 호출한다.
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        // Keeps the visible rows in step whenever the drag amount is set directly, for example
        // from a scrollbar.
        UpdateCurrentPosition();
    }
    
    // 업데이트 함수에서 현재위치를 계속 업데이트 한다.
    // - SetDragAmount 안에서 위치 업데이트.
    // - UpdateCurrentPosition설정.
    public void UpdateCurrentPosition()
    {
        // Grows as the content is dragged away from its start position.
        Vector3 dragPosition = mFirstPosition - mTrans.localPosition; 

        switch (Grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                {
                    bool isLeft = dragPosition.x < mPrevPosition.x;
                    if (isLeft)
                    {
                        // Head의 위치가 렌더링 영역을 벗어나면 Tail과 자리를 변경해서 나온다.
                        int viewHead = (int)(dragPosition.x / Grid.cellWidth);
                        viewHead = Mathf.Clamp(viewHead, 0, ItemCount - 1);

                        // The head may go no further than ItemCount - mList.Count, so all rows
                        // still map to data. With 20 items and 8 rows the head stops at 12.
                        if (Head != null && Head.Index != viewHead && viewHead <= ItemCount - mList.Count)
                        {
                            TailToHead();
                            // Only one row is rotated per update, but every row whose index
                            // differs is rebound, so a big jump rebinds the whole window.
                            SetIndexHeadtoTail(viewHead);
                            UpdatePosition();
                        }
                    }
                    else
                    {
                        int viewTail = (int)((dragPosition.x + panel.clipRange.z) / Grid.cellWidth);
                        // 예기치못한 변수로 인한 에러 방지
                        viewTail = Mathf.Clamp(viewTail, 0, ItemCount - 1);
                        // The tail must be at least mList.Count, so the lowest index in the window
                        // (tail - count + 1) stays at or above 0.
                        if (Tail != null && Tail.Index != viewTail && viewTail >= mList.Count)
                        {
                            // Tail의 위치가 렌더링 영역을 벗어나면 Head와 자리를 변경해서 나온다.
                            HeadToTail();
                            SetIndexTailtoHead(viewTail);
                            UpdatePosition();
                        }
                    }  
                }
                break;
            case UIGrid.Arrangement.Vertical:
                {
                    // A rising Y offset moves back toward the first item, so the head is checked;
                    // a falling one checks the tail.
                    bool isUp = dragPosition.y > mPrevPosition.y;

                    if (dragPosition.y == mPrevPosition.y)
                    {
                        return;
                    }
                    
                    if (isUp)
                    {
                        // The offset's Y is the top edge of the view in the same coordinates as
                        // the items' PositionY values.
                        int viewHead = mGetHeaderIndex(dragPosition.y);
                        viewHead = Mathf.Clamp(viewHead, 0, ItemCount - 1);

                        if (Head != null && Head.Index != viewHead && viewHead <= ItemCount - mList.Count)
                        {
                            TailToHead();
                            SetIndexHeadtoTail(viewHead);
                            UpdatePosition();
                        }
                    }
                    else
                    {
                        // The bottom edge of the view is the top edge minus the clip height.
                        int viewTail = mGetTailIndex(dragPosition.y - panel.clipRange.w);
                        // 예기치못한 변수로 인한 에러 방지
                        viewTail = Mathf.Clamp(viewTail, 0, ItemCount - 1);
                        
                        if (Tail != null && Tail.Index != viewTail && viewTail >= mList.Count)
                        {
                            // Tail의 위치가 렌더링 영역을 벗어나면 Head와 자리를 변경해서 나온다.
                            HeadToTail();
                            SetIndexTailtoHead(viewTail);
                            UpdatePosition();
                        }
                    }
                }
                break;
            default:
                break;
        }
        
        // Saved only after the checks, so the next update compares against this one.
        mPrevPosition = dragPosition;
    }

    // 상속받아서 사용.  드래그량 조절할때마다 호출한다.
    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        UpdateCurrentPosition();
    }

    /// <summary>
    /// Gives the rows consecutive indices starting at headIndex, front to back: with headIndex 4
    /// and 8 rows, indices 4 to 11. Only rows whose index changed are rebound.
    /// </summary>
    public void SetIndexHeadtoTail(int headIndex)
    {
        UIListItem item = null;

        int gIndex = -1;

        for (int prop = 0; prop < mList.Count; prop++)
        {
            gIndex = prop + headIndex;
            item = mList[prop];

            if (item.Index != gIndex)
            {
                mCallback(item, gIndex);
                item.SetIndex(gIndex);
            }
        }
    }

    /// <summary>
    /// Gives the rows consecutive indices ending at tailIndex, back to front: with tailIndex 11 and
    /// 8 rows, indices 11 down to 4.
    /// </summary>
    public void SetIndexTailtoHead(int tailIndex)
    {
        UIListItem item = null;

        int gIndex = -1;
        int count = mList.Count;

        for (int prop = 0; prop < count; prop++)
        {
            gIndex = tailIndex - prop;
            item = mList[count - prop - 1];
            if (item.Index != gIndex)
            {
                mCallback(item, gIndex);
                item.SetIndex(gIndex);
            }
        }
    }
    public void UpdatePosition()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            Transform trans = mList[i].Target.transform;
            
            float z;
            Vector3 pos = trans.localPosition;
            z = pos.z;

            
            if (Grid.arrangement == UIGrid.Arrangement.Vertical)
            {                
                // Rows are moved only when their Y differs from the PositionY set by the bind
                // callback, and X is forced to 0.
                if (trans.localPosition.y != trans.gameObject.GetComponent<TP406_SentenceMainGrid_New>().PositionY)
                {
                    trans.localPosition = new Vector3(0.0f, trans.gameObject.GetComponent<TP406_SentenceMainGrid_New>().PositionY, z);
                }
            }
            else if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                // Horizontal rows are spaced evenly by cellWidth from their data index.
                trans.localPosition = new Vector3(Grid.cellWidth * mList[i].Index, 0.0f, z);
            }
        }
    }

    /// <summary>
    /// Unlinks the row, shifts each following row down to its predecessor's old index and rebinds
    /// it, then either destroys the row or reuses it at one end of the list.
    /// </summary>
    public void RemoveItem(UIListItem item)
    {
        // LinkedList Remove
        if (item.Prev != null) item.Prev.Next = item.Next;
        if (item.Next != null) item.Next.Prev = item.Prev;

        // item의 다음 index를 하나씩 당기기 
        UIListItem it = item.Next as UIListItem;
        int prevIndex = item.Index;
        while (it != null)
        {
            int currentIndex = it.Index;
            it.Index = prevIndex;
            mCallback(it, it.Index);
            prevIndex = currentIndex;
            it = it.Next as UIListItem;
        }

        // Taken before the removal, so the comparison below is with the tail as it was when the
        // row was still listed.
        var tail = Tail;
        // List Remove
        mList.Remove(item);
        // With fewer items than rows to build, the row object is destroyed rather than reused.
        if (ItemCount < mMinMakeCount)
        {
            DestroyImmediate(item.Target); 
        }
        else if (item == tail || Tail.Index >= ItemCount - 1)
        {
            // 현재 리스트의 Head 전단으로 붙임 
            Head.Prev = item;
            item.Next = Head;
            item.Prev = null;
            item.Index = Head.Index - 1;
            mList.Insert(0, item);
            mCallback(item, item.Index);

            Vector3 o = panel.CalculateConstrainOffset(bounds.min, bounds.max);

            // Springs the panel back inside its bounds after the prepend, calling
            // UpdateCurrentPosition when done.
            SpringPanel.Begin(panel.gameObject, mTrans.localPosition + o, 13f, UpdateCurrentPosition);
        }
        else
        {
            // 현재 리스트의 Tail 다음으로 붙임
            Tail.Next = item;
            item.Prev = Tail;
            item.Next = null;
            item.Index = Tail.Index + 1;
            
            mList.Add(item);
            mCallback(item, item.Index);
        }

        UpdatePosition();
    }

    /// <summary>
    /// Destroys every row object; the templates are not in mList, so they survive.
    /// </summary>
    public void RemoveAll()
    {
        UIListItem item = null;
        for (int i = 0; i < mList.Count; i++)
        {
            item = mList[i];
            DestroyImmediate(item.Target); 
        }
        mList.Clear();
    }

    public void AddItem(int index)
    {
    }
}
