/*
 * Word item component that Calbezo_Explain drives by message. A first setter fills a label,
 * measures its printed size and writes that size to Calbezo_Explain.WordItemVector, and an
 * optional second setter adds an explanation or a score beside it. setLabelData and
 * setLabelDataExplain serve the annotated-text layout, while setSpeakingLabelData and
 * setSpeakingResultScore serve the speaking-result layout. Each second setter relies on the text
 * stored by the first on the same item.
 */
using UnityEngine;
using System;

public class Calbezo_Explain_Word : MonoBehaviour {
	
	public UILabel label1;
	public UILabel label2;
	
	public UIFont VocaBattleFont120_B;
	public UIFont VocaBattleFont27_B;
	
	public UIFont SpeedVocaFont;
	public UIFont SpeedVocaFont_yomi;
	
	//글자사이즈
	Vector3 _textSize;
	
	/// <summary>
	/// Score group shown beside a word in the speaking-result layout.
	/// </summary>
	public GameObject Result_Score;
	public UISprite Result_Icon;
	public UILabel Result_Score_Text;
	public UILabel Result_Word_Text;
	
	/// <summary>
	/// Printed size is published to Calbezo_Explain before the scene-specific font change; in the
	/// SC_SVO scene it is measured again with the new font.
	/// </summary>
	void setLabelData(string str)
	{
		// Hides the speaking-result parts, which the annotated-text layout does not use.
		Result_Score.SetActive(false);
		Result_Word_Text.enabled = false;

		label1.text = str;
		
		_textSize = (Vector3)(label1.font.CalculatePrintedSize(label1.text, false, UIFont.SymbolStyle.None) * label1.font.size);
		
		Calbezo_Explain.WordItemVector = _textSize;
		
		if(Application.loadedLevelName == Scene.SC_VC_BAT.Attribute())
		{
			label1.color = new Vector4(0,0,0,1);
			label2.color = new Vector4(0,0,0,1);
			
			label1.font = VocaBattleFont120_B;
			label2.font = VocaBattleFont27_B;
			
			label1.transform.localScale = new Vector3(40,40,1);
		}
		else if(Application.loadedLevelName == Scene.SC_SVO.Attribute())
		{
			label1.font = SpeedVocaFont;
			label2.font = SpeedVocaFont_yomi;
			
			label1.transform.localScale = new Vector3(27,27,1);
			
			_textSize = (Vector3)(label1.font.CalculatePrintedSize(label1.text, false, UIFont.SymbolStyle.None) * label1.font.size);
			
			Calbezo_Explain.WordItemVector = _textSize;
		}
	}
	
	void setLabelDataExplain(string str)
	{
		// _textSize2 uses label1's current font, which may be the one swapped in by setLabelData,
		// and becomes label2's wrap width. The x offset instead uses the _textSize stored earlier.
		Vector3 _textSize2 = (Vector3)(label1.font.CalculatePrintedSize(label1.text, false, UIFont.SymbolStyle.None) * label1.font.size);
		
		label2.enabled = true;
		label2.text = str;
		label2.transform.localPosition = new Vector3(_textSize.x/2,label2.transform.localPosition.y,label2.transform.localPosition.z);

		label2.lineWidth = (int)_textSize2.x;
		
		
		if(Application.loadedLevelName == Scene.SC_VC_BAT.Attribute())
		{
			label2.transform.localScale = new Vector3(15,15,1);
		}
	}
	
	
	void setSpeakingLabelData(string str)
	{
		label1.enabled = false;
		Result_Word_Text.text = str;
		
		_textSize = (Vector3)(Result_Word_Text.font.CalculatePrintedSize(Result_Word_Text.text, false, UIFont.SymbolStyle.None) * Result_Word_Text.font.size);
		Calbezo_Explain.WordItemVector = _textSize;
	}
	
	void setSpeakingResultScore(string str)
	{
		Result_Score_Text.text = str;
		
		// Places the score group 20 units right of the word, so a 100-wide word puts it at x 120.
		Vector3 _textSize2 = (Vector3)(Result_Word_Text.font.CalculatePrintedSize(Result_Word_Text.text, false, UIFont.SymbolStyle.None) * Result_Word_Text.font.size);
		Result_Score.transform.localPosition = new Vector3(_textSize2.x+20,Result_Score.transform.localPosition.y,Result_Score.transform.localPosition.z);
		
		CommonFunction _commonfunction = new CommonFunction();
		// int.Parse throws FormatException on a non-integer score, before the color and icon are
		// set.
		_commonfunction.ScoreFontColor(Result_Word_Text, int.Parse(str));
		Result_Icon.spriteName = _commonfunction.ScoreIcon(int.Parse(str));
	}
}
