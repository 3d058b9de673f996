/*
 * Handles clicks on chapter movie rows and popup controls. A movie button stops background music,
 * saves the row's chapter number under the current goods code, and opens the URL externally; the
 * chapter list later reads that saved number for highlighting. A close button asks the tagged
 * popup window to close.
 */
using UnityEngine;
using System.Collections;

public class TP406_ClickEventReceiver : MonoBehaviour
{	
	public string targetName;
	public UILabel mov_link_url;
	private Hashtable _textList;

	private void OnSaveCurrentMovieState()
	{
		_textList = new Hashtable();
		string chapter_no = transform.FindChild("txt_chapter_no").GetComponent<UILabel>().text;
		string goods_code = ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString();

		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER").ToString()))
		{
			_textList = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<Hashtable> (PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER").ToString());
		}

		// The saved JSON object is keyed by goods code, so each product keeps only its latest
		// chapter number.
		_textList[goods_code] = chapter_no;
		string text = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(_textList);
		PlayerPrefs.SetString("SAVE_LAST_VIDEO_CHAPTER", text);
	}

	private void OnClick()
	{
		if( "btn_sentence_movie".Equals(targetName) )
		{
			// An empty URL label makes the click do nothing.
			if( mov_link_url.text != string.Empty ){
				CommonFunction.BGMPlayStop();

				OnSaveCurrentMovieState();
				Application.OpenURL(mov_link_url.text);
			}
		} else if( "btn_window_close".Equals(targetName) ){		
			GameObject window = GameObject.FindGameObjectWithTag("PopupWindow");
			if( window != null ) {
				window.SendMessage("DestroyMoviePlayWindow");
			}
		}
	}

	private void SentenceMovieSelectClick(string tName)
	{
		GameObject window = GameObject.FindGameObjectWithTag("PopupWindow");
		if( window != null ) {
			window.SendMessage("ShowMoviePlayWindow");
		}
	}

}
