/*
 * Writes page strings sent by message into labels; setNextPage fills the TotalPage label.
 */
using UnityEngine;

public class PageController : MonoBehaviour {

	public UILabel CurrentPage;
	public UILabel TotalPage;

	void setCurrentPage(string cPage){
		CurrentPage.text = cPage;
	}
	
	void setNextPage(string nPage){
		TotalPage.text = nPage;
	}
}
