/*
 * Shows the current and total page counts from a table. It disables the previous button on page 1
 * and the next button on the last page.
 */
using UnityEngine;

public class Paging : MonoBehaviour {

	public UILabel totalPageCount;
	public UILabel curPageCount;
	public UIButton nextButton;
	public UIButton prevButton;

	private int totalPage;
	private int curPage;
	private System.Collections.Hashtable htPage;

	void setPagingStart(System.Collections.Hashtable ht){
		htPage = ht;
		// Missing keys fall back to "1". Values that are not integers make int.Parse throw.
		totalPage = int.Parse(htPage.getObject("totalPage", "1").ToString());
		curPage = int.Parse(htPage.getObject("curPage", "1").ToString());
		totalPageCount.text = totalPage.ToString ();
		curPageCount.text = curPage.ToString ();

		setPageButton ();
	}

	void setPageButton(){
		if(curPage == 1) {
			ExtensionFunction.DisableButtonSprite (prevButton);
		} else {
			ExtensionFunction.EnableButtonSprite (prevButton);
		}
		
		// When there is a single page (total 1, current 1), both buttons end up disabled.
		if (curPage == totalPage) {
			ExtensionFunction.DisableButtonSprite(nextButton);
		}else {
			ExtensionFunction.EnableButtonSprite(nextButton);
		}
	}
}
