/*
 * Lays out a sentence as a row of separately instantiated prefab items under ItemParent, wrapping
 * to a new line when the running x position passes ItemParentScale's x scale. setLabel and
 * setSpeakingResultLabel clear the previous items and then build the layout through CreateWord or
 * CreateSpeakingResultWord. Each new item gets a setter message that measures its own text and
 * writes the size into the static WordItemVector. The loop reads that value right after the
 * message to decide wrapping and how far to advance. Wrap count, word length and total printed
 * width are kept in public fields.
 */
using UnityEngine;
using System;

public class Calbezo_Explain : MonoBehaviour {
	
	private string strWord;
	private string[] arrWord;
	private GameObject WordItem;
	private GameObject item;
	
	public Transform ItemParent;
	public Transform ItemParentScale;
	
	/// <summary>
	/// Written by Calbezo_Explain_Word when it receives a setter message; SendMessage runs the
	/// receiver before returning, so here it holds the size of the item just created.
	/// </summary>
	public static Vector3 WordItemVector;
	public UILabel strLabel;
	
	/// <summary>
	/// LineChangeCount counts wraps. CalbezoWordLength sums characters in setLabel but counts words
	/// in setSpeakingResultLabel. CalbezoTotalWordLength sums printed widths and is only added to
	/// by CreateWord.
	/// </summary>
	public int LineChangeCount;
	public int CalbezoWordLength;
	public float CalbezoTotalWordLength;
	
	void Awake()
	{
		// Every layout item is a copy of this prefab.
		WordItem = Resources.Load("Prefabs/CalbezoWord") as GameObject;
		
		if(strLabel!=null)
			strLabel.enabled = false;
	}
	
	void setLabel(string str)
	{
		LineChangeCount = 0;
		CalbezoWordLength = 0;
		CalbezoTotalWordLength = 0;
		
		// Removes the previous layout; Unity's Destroy takes effect at the end of the frame, so
		// the old items still exist while the new ones are created.
		Calbezo_Explain_Word[] item_all = ItemParent.GetComponentsInChildren<Calbezo_Explain_Word>();
		foreach (Calbezo_Explain_Word item_target in item_all)
		{
			Destroy(item_target.gameObject);
		}
		
		strWord = str;
		
		// Each space becomes a space followed by '{', so the split in CreateWord cuts after every
		// space and keeps the space at the end of the previous piece: "ab c|d" becomes "ab {c|d",
		// then "ab " and "c|d".
		strWord = strWord.Replace(" "," {");
		
		if(strLabel!=null)
		{
			strLabel.enabled = false;
			// Aligns the layout's left edge with the hidden label's x, keeping ItemParent's own y
			// and z.
			ItemParent.localPosition = new Vector3(strLabel.transform.localPosition.x,ItemParent.localPosition.y,ItemParent.localPosition.z);
		}
		
		CreateWord();
	}
	
	void CreateWord()
	{
		// '{' and '}' both split, so braces in the input text also start new pieces.
		arrWord = strWord.Split('{','}');
		
		string[] temp;
		float xPos = 0;
		float yPos = 0;
		
		for (int i = 0; i < arrWord.Length; i++)
		{
			// A piece containing '|' becomes one item: the text before the first bar is the word
			// and the text after it is an optional explanation; further bars are ignored.
			if (arrWord[i].ToString().IndexOf("|") > -1)
			{
				temp = arrWord[i].ToString().Split('|');
				
				// Whitespace-only word text creates no item and adds nothing to CalbezoWordLength.
				if(temp[0].ToString().Trim() != String.Empty)
				{
					item = Instantiate(WordItem) as GameObject;
					
					CalbezoWordLength = CalbezoWordLength + temp[0].ToString().Length;
					
					item.SendMessage("setLabelData",temp[0].ToString());
					
					
					
					// Removes the prefab's own UIPanel before the item is parented under
					// ItemParent.
					NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
					
					
					//문장이 글상자를 넘어갔을때 개행하기
					if(xPos + WordItemVector.x > ItemParentScale.localScale.x)
					{
						// The word branch wraps when the item's right edge, xPos plus its measured
						// width, would pass the box. The next line sits the item height plus 20
						// lower, so a 30-high item moves yPos from 0 to -50.
						xPos = 0;
						yPos = yPos - WordItemVector.y - 20;
						
						LineChangeCount++;
					}
					
					
					item.transform.parent = ItemParent;
					// Copies the prefab's scale, because reparenting keeps the world scale and
					// alters localScale.
					item.transform.localScale = WordItem.transform.localScale;
					
					item.transform.localPosition = new Vector3(xPos, yPos, 0);
					
					if (temp.Length > 1 && temp[1].ToString().Trim() != String.Empty)
					{
						// Sent after setLabelData, because the explanation is sized against the
						// word text and width stored by that call.
						item.SendMessage("setLabelDataExplain",temp[1].ToString());
					}
					
					item.transform.localPosition = new Vector3(xPos, yPos, 0);
					item.transform.localRotation = Quaternion.Euler(Vector3.zero);
					
					xPos = xPos + WordItemVector.x;
					
					//총 글자 폭을 구함
					OnTotalTextSize(item);
				}
			}
			else
			{
				// A piece without '|' is laid out one character per item, including its trailing
				// space. All of its characters count toward CalbezoWordLength.
				CalbezoWordLength = CalbezoWordLength + arrWord[i].ToString().Length;
			
				for (int j = 0; j < arrWord[i].ToString().Length; j++)
				{
					item = Instantiate(WordItem) as GameObject;
					
					item.SendMessage("setLabelData", arrWord[i].Substring(j, 1).ToString());
					
					
					
					NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
					
					
					//문장이 글상자를 넘어갔을때 개행하기
					if(xPos > ItemParentScale.localScale.x)
					{
						// This test uses only the current xPos, so a character moves to a new line
						// only once the earlier ones have already reached past the box width.
						xPos = 0;
						yPos = yPos - WordItemVector.y - 20;
						
						LineChangeCount++;
					}
					
					
					item.transform.parent = ItemParent;
					item.transform.localScale = WordItem.transform.localScale;
					
					item.transform.localPosition = new Vector3(xPos, yPos, 0);
					item.transform.localRotation = Quaternion.Euler(Vector3.zero);
					
					xPos = xPos + WordItemVector.x;
					
					//총 글자 폭을 구함
					OnTotalTextSize(item);
				}
			}
		}
	}
	
	void OnTotalTextSize(GameObject item)
	{
		// Measures the item's child named Label_1 with its current font; printed size times font
		// size gives the width added to the total.
		UILabel label = item.transform.FindChild("Label_1").GetComponent<UILabel>();
		
		Vector3 _textSize = (Vector3)(label.font.CalculatePrintedSize(label.text, false, UIFont.SymbolStyle.None) * label.font.size);
		
		CalbezoTotalWordLength = CalbezoTotalWordLength + _textSize.x;
	}
	
	
	/// <summary>
	/// Unlike setLabel, CalbezoTotalWordLength is not reset here.
	/// </summary>
	void setSpeakingResultLabel(string str)
	{
		LineChangeCount = 0;
		CalbezoWordLength = 0;
		
		Calbezo_Explain_Word[] item_all = ItemParent.GetComponentsInChildren<Calbezo_Explain_Word>();
		foreach (Calbezo_Explain_Word item_target in item_all)
		{
			Destroy(item_target.gameObject);
		}
		
		// Unlike setLabel, spaces are not rewritten here; CreateSpeakingResultWord splits on
		// spaces itself.
		strWord = str;
		
		if(strLabel!=null)
		{
			strLabel.enabled = false;
			ItemParent.localPosition = new Vector3(strLabel.transform.localPosition.x,ItemParent.localPosition.y,ItemParent.localPosition.z);
		}
		
		CreateSpeakingResultWord();
	}
	
	void CreateSpeakingResultWord()
	{
		// Each space-separated token is read as word_score. Tokens with an empty word, such as
		// those from double spaces, are skipped.
		arrWord = strWord.Split(' ');
		
		string[] temp;
		float xPos = 0;
		float yPos = 0;
		
		for (int i = 0; i < arrWord.Length; i++)
		{
			temp = arrWord[i].ToString().Split('_');
				
			if(temp[0].ToString().Trim() != String.Empty)
			{
				item = Instantiate(WordItem) as GameObject;
				
				// Counts words here, not characters.
				CalbezoWordLength ++;
				
				item.SendMessage("setSpeakingLabelData",temp[0].ToString());
				
				
				
				NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
				
				
				//문장이 글상자를 넘어갔을때 개행하기
				if(xPos + WordItemVector.x + 20 > ItemParentScale.localScale.x)
				{
					// The wrap test reserves 20 extra units, and each item advances by its width
					// plus 60, which leaves the gap where setSpeakingResultScore puts the score 20
					// units past the word.
					xPos = 0;
					yPos = yPos - WordItemVector.y - 20;
					
					LineChangeCount++;
				}
				
				
				item.transform.parent = ItemParent;
				item.transform.localScale = WordItem.transform.localScale;
				
				item.transform.localPosition = new Vector3(xPos, yPos, 0);
				
				// The score part is optional; when present, setSpeakingResultScore parses it as an
				// integer.
				if (temp.Length > 1 && temp[1].ToString().Trim() != String.Empty)
				{
					item.SendMessage("setSpeakingResultScore",temp[1].ToString());
				}
				
				item.transform.localPosition = new Vector3(xPos, yPos, 0);
				
				xPos = xPos + WordItemVector.x + 60;
			}
		}
	}
}
