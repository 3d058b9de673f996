/*
 * Lays out the quick match screen once, at Start. The right panel's width is derived from the
 * screen width, the orthographic camera size and the left panel's width. Every other sprite, label
 * and button is then sized or placed at a fixed offset from that width.
 */
using UnityEngine;

public class QuickMatch: MonoBehaviour {
  
  public Camera orthCamera;
  
  public UISprite leftBg;
  
  public UISprite rightBg;
  
  public UISprite rightBgWire;
  
  public UISprite rightHead;
  
  public UISprite rightMid;
  
  public UISprite rightPartition;
  
  public UILabel rightGoodName;
  
  public UILabel rightSelectGood;
  
  public GameObject qmBtn;

  public GameObject bookEduList;
  
  public GameObject selectBook;
  
  private float margin;
  
  private void Start () {
    margin = -4;
    Vector3 old = rightBg.transform.localScale;
    // margin is -4, so subtracting it adds 4. Example: Screen.width 1280, orthographicSize 1 and a
    // left width of 300 give 1280 - 300 + 4 = 984.
    rightBg.transform.localScale = new Vector3 ((Screen.width * orthCamera.orthographicSize * 1) - leftBg.transform.localScale.x - margin, old.y, old.z);
    
    // The wire is 44 units narrower than the panel and the middle sprite 42 units narrower, with
    // the middle sprite nudged 3 units right.
    rightBgWire.transform.localScale = new Vector3 ((rightBg.transform.localScale.x - 44), rightBgWire.transform.localScale.y, rightBgWire.transform.localScale.z);
    
    rightMid.transform.localScale = new Vector3 ((rightBg.transform.localScale.x - 42), rightMid.transform.localScale.y, rightMid.transform.localScale.z);
    rightMid.transform.localPosition = new Vector3 (rightMid.transform.localPosition.x + 3, rightMid.transform.localPosition.y, rightMid.transform.localPosition.z);
    
    // Offsets count from -width, so both labels sit at x = -width + 203 and the partition at x =
    // -width + 179.
    rightGoodName.transform.localPosition = new Vector3 (-rightBg.transform.localScale.x + 96 + 75 + 10 + 22, rightGoodName.transform.localPosition.y, rightGoodName.transform.localPosition.z);
    // The line width leaves 230 units of the panel's width unused by the label.
    rightSelectGood.lineWidth = (int)(rightBg.transform.localScale.x - 30 - 200);
    rightSelectGood.transform.localPosition = new Vector3 (-rightBg.transform.localScale.x + 96 + 75 + 10 + 22, rightSelectGood.transform.localPosition.y, rightSelectGood.transform.localPosition.z);
    
    rightPartition.transform.localPosition = new Vector3 (-rightBg.transform.localScale.x + 96 + 75 + 8, rightPartition.transform.localPosition.y, rightPartition.transform.localPosition.z);
    rightPartition.transform.localPosition = new Vector3 (-rightBg.transform.localScale.x + 96 + 75 + 8, rightPartition.transform.localPosition.y, rightPartition.transform.localPosition.z);
    
    // Placed twenty units right of the partition; its z is taken from qmBtn, whose z the next step
    // keeps.
    bookEduList.transform.localPosition = new Vector3 (rightPartition.transform.localPosition.x + 20, bookEduList.transform.localPosition.y, qmBtn.transform.localPosition.z);
    
    // Centers the button at half the panel's width to the left of this object's x.
    qmBtn.transform.localPosition = new Vector3 (this.transform.localPosition.x - rightBg.transform.localScale.x * 0.5f, qmBtn.transform.localPosition.y, qmBtn.transform.localPosition.z);
    
    // The book selector sits 96 units in from the panel's left edge.
    selectBook.transform.localPosition = new Vector3 (-rightBg.transform.localScale.x + 96, selectBook.transform.localPosition.y, selectBook.transform.localPosition.z);
  }
}
