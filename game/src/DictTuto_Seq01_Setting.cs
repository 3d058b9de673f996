/*
 * Shows three sentences word by word in three NGUI boxes and then grades which box the player
 * picks. InitData must run first: it sizes the boxes from the camera and screen, sets fMaxWidth
 * and splits the sentences into the word arrays. Se01TutoStart then clears old labels and builds
 * three sets of hidden word labels. It starts one coroutine per set that reveals the words one per
 * second in shuffled order. CheckOnTap highlights a tapped box, and CheckCorrect compares it with
 * iCorrectNumber and starts CorrectInCorrectTimer, which reveals words, shows a result icon, saves
 * the outcome in PlayerPrefs and notifies the object tagged Dictation_Tutorial. The three builders
 * share the fLabelPosition_x/y layout cursor, so each one resets it when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DictTuto_Seq01_Setting : MonoBehaviour {

	/// <summary>
	/// InitData multiplies this camera's orthographicSize by Screen.width to get the span that the
	/// three boxes are laid out over.
	/// </summary>
	public Camera	cameraOthSize;

	/// <summary>
	/// Holds the three sentences passed to InitData; entries 0, 1 and 2 feed boxes 1, 2 and 3.
	/// </summary>
	private ArrayList arrDataList;
	private string[] arrExample01;
	private string[] arrExample02;
	private string[] arrExample03;

	/// <summary>
	/// The live, hidden word labels for each box, in sentence order; the iIndexNumber lists hold
	/// shuffled indices into these lists.
	/// </summary>
	private ArrayList	listLabelObj01;
	private ArrayList	listLabelObj02;
	private ArrayList	listLabelObj03;

	public GameObject	Prefab_Label;
	/// <summary>
	/// Layout cursor shared by all three builders: x runs rightward from 30 along a row and y is
	/// the current row's height; each builder sets it back to 30/0 when it finishes.
	/// </summary>
	private float fLabelPosition_x = 30.0f;
	private float fLabelPosition_y  = 0.0f;

	public GameObject	Label_Width;

	public GameObject	Parent_ex01;
	public GameObject	Parent_ex02;
	public GameObject	Parent_ex03;

	public GameObject	Ex_01_BG;
	public GameObject	Ex_02_BG;
	public GameObject	Ex_03_BG;

	public GameObject	Ex_01_BG_SUB;
	public GameObject	Ex_02_BG_SUB;
	public GameObject	Ex_03_BG_SUB;

	public GameObject	Toplabel;
	/// <summary>
	/// Widest run one row may take; InitData sets it from box 1's x-scale, and the same value is
	/// used to lay out all three boxes.
	/// </summary>
	private float fMaxWidth = 1000.0f;

	/// <summary>
	/// Reveal order for each label list: entry k is the index of the label shown during second k of
	/// the reveal.
	/// </summary>
	private List<int> iIndexNumber1 = new List<int>();
	private List<int> iIndexNumber2 = new List<int>();
	private List<int> iIndexNumber3 = new List<int>();

	/// <summary>
	/// fNowTime1 counts seconds since set 1's reveal began and fWordsCountTime1 is the word count
	/// it runs up to; CorrectInCorrectTimer ends the reveal early by copying the second value into
	/// the first.
	/// </summary>
	private float		fNowTime1;
	private float		fWordsCountTime1;

	private float		fNowTime2;
	private float		fWordsCountTime2;

	private float		fNowTime3;
	private float		fWordsCountTime3;

	/// <summary>
	/// The box number CheckCorrect accepts; nothing in this class changes it from 1.
	/// </summary>
	private int			iCorrectNumber = 1;

	/// <summary>
	/// InitData reloads both icon prefabs from Resources, which replaces any prefabs assigned in
	/// the Inspector.
	/// </summary>
	public GameObject	Correct_icon;
	public GameObject	Incorrect_icon;

	/// <summary>
	/// Needs InitData to have run first, because the builders read arrExample01-03, fMaxWidth and
	/// Prefab_Label.
	/// </summary>
	void Se01TutoStart()
	{
		// Destroys the labels from a previous run; on the first call the lists are still null and
		// are skipped.
		DeleteLabelObject();
		makeLabelObject1();
		makeLabelObject2();
		makeLabelObject3();

		// The three reveals run side by side, each showing one word per second from its own set.
		StartCoroutine( ActiveLabel1(listLabelObj01) );
		StartCoroutine( ActiveLabel2(listLabelObj02) );
		StartCoroutine( ActiveLabel3(listLabelObj03) );

	}

	/// <summary>
	/// arrList must hold at least three entries; entries 0-2 are turned into the sentences with
	/// ToString, and a shorter list throws when indexed.
	/// </summary>
	private void InitData(ArrayList arrList)
	{
		Prefab_Label = Resources.Load ("Prefabs/Dict_Make_Label") as GameObject;
		Correct_icon = Resources.Load ("Prefabs/Dict_Correct") as GameObject;
		Incorrect_icon = Resources.Load ("Prefabs/Dict_Incorrect") as GameObject;

		// Each box starts 98 units right of the left edge of the orthographicSize*Screen.width
		// span and is that span less 125 wide (less 135 for box 2). For a span of 1000, x = -500 +
		// 98 = -402 and the x-scale is 875.
		Ex_01_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*(-Screen.width)/2.0f + 98.0f , 0 , 1);
		Ex_01_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 95.0f - 30.0f , 176 , 1);

		// Each sub-sprite sits 15 units left of its box, at a fixed height of 68.
		Ex_01_BG_SUB.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x - 15.0f , 68.0f , 1);

		Ex_02_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*(-Screen.width)/2.0f + 98.0f , 0 , 1);
		Ex_02_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 95.0f - 40.0f, 176 , 1);

		Ex_02_BG_SUB.transform.localPosition = new Vector3(Ex_02_BG.transform.localPosition.x - 15.0f , 68.0f , 1);

		Ex_03_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*(-Screen.width)/2.0f + 98.0f , 0 , 1);
		Ex_03_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 95.0f - 30.0f , 176 , 1);

		Ex_03_BG_SUB.transform.localPosition = new Vector3(Ex_03_BG.transform.localPosition.x - 15.0f , 68.0f , 1);

		// Each parent's BoxCollider is fitted to the widget bounds under it and flattened to zero
		// depth. Its center moves along -z by a quarter of the next free depth above the box, so
		// depth 4 gives an offset of -1.
		int iNextDepth = NGUITools.CalculateNextDepth(Ex_01_BG);
		Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex01.transform);
		Parent_ex01.GetComponent<BoxCollider>().center = bd.center + Vector3.back * (iNextDepth*0.25f);
		Parent_ex01.GetComponent<BoxCollider>().size = new Vector3(bd.size.x, bd.size.y, 0);

		int iNextDepth2 = NGUITools.CalculateNextDepth(Ex_02_BG);
		Bounds bd2 = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex02.transform);
		Parent_ex02.GetComponent<BoxCollider>().center = bd2.center + Vector3.back * (iNextDepth2*0.25f);
		Parent_ex02.GetComponent<BoxCollider>().size = new Vector3(bd2.size.x, bd2.size.y, 0);

		int iNextDepth3 = NGUITools.CalculateNextDepth(Ex_03_BG);
		Bounds bd3 = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex03.transform);
		Parent_ex03.GetComponent<BoxCollider>().center = bd3.center + Vector3.back * (iNextDepth3*0.25f);
		Parent_ex03.GetComponent<BoxCollider>().size = new Vector3(bd3.size.x, bd3.size.y, 0);

		// Places the top label at box 1's x plus half its scale, at y 300; the result icons use
		// the same x.
		Toplabel.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x/2, 300.0f, 0.0f);

		// With the 875 example above, fMaxWidth = 875 - 37 = 838.
		fMaxWidth = Ex_01_BG.transform.localScale.x - 37.0f;

		arrDataList = new ArrayList();
		arrDataList = arrList;

		// Splitting on one space without options keeps empty entries, so doubled spaces produce
		// empty words that still get labels.
		char[] delimiter = new char[] {' '};

		arrExample01 = arrDataList[0].ToString().Split (delimiter);
		arrExample02 = arrDataList[1].ToString().Split (delimiter);
		arrExample03 = arrDataList[2].ToString().Split (delimiter);

		UILabel labelName = Label_Width.GetComponent<UILabel>();
		labelName.text = arrDataList[0].ToString();
		labelName.text = arrDataList[1].ToString();
		labelName.text = arrDataList[2].ToString();

	}

	private void DeleteLabelObject()
	{
		if ( listLabelObj01 != null ) {
			foreach( GameObject obj in listLabelObj01 ) {
				NGUITools.Destroy (obj);
			}
		}
		if ( listLabelObj02 != null ) {
			foreach( GameObject obj in listLabelObj02 ) {
				NGUITools.Destroy (obj);
			}
		}
		if ( listLabelObj03 != null ) {
			foreach( GameObject obj in listLabelObj03 ) {
				NGUITools.Destroy (obj);
			}
		}
	}

	/// <summary>
	/// First measures the row width as the sum of word widths plus a 10-unit gap between words. If
	/// the total fits, all words go on one row at y 0; otherwise they wrap over several rows. Every
	/// label is created inactive so that ActiveLabel1 can reveal it.
	/// </summary>
	private void makeLabelObject1()
	{
		listLabelObj01 = new ArrayList();

		// n words have n-1 gaps of 10 between them.
		float fTotalWidthSize = (arrExample01.Length-1)*10.0f;

		// These clones are parented and made pixel-perfect only so their printed size can be
		// measured, and are destroyed right after.
		for ( int i=0 ; i<arrExample01.Length ; i++ )
		{
			GameObject clone = Instantiate(Prefab_Label) as GameObject;
			clone.GetComponent<UILabel>().text = arrExample01[i].ToString();
			clone.transform.parent = Parent_ex01.transform;
			clone.GetComponent<UILabel>().MakePixelPerfect();
			// CalculatePrintedSize returns a size in units of the font size, so multiplying by
			// font.size gives the word's width and height in the label's space.
			Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;
			fTotalWidthSize += vec.x;
			NGUITools.Destroy (clone);
		}

		// The test is strictly less than, so a total exactly equal to fMaxWidth takes the wrapping
		// path.
		if ( fTotalWidthSize < fMaxWidth) {
			for ( int i=0 ; i<arrExample01.Length ; i++ )
			{
				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj01.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample01[i].ToString();
				clone.transform.parent = Parent_ex01.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				// The cursor x maps to local x as x - fMaxWidth/2 + 60. With fMaxWidth 838, the
				// first word at cursor 30 sits at 30 - 419 + 60 = -329.
				clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, 0 , 0);
				clone.SetActive(false);

				// Moves the cursor past this word plus a 10-unit gap; this single-row path never
				// checks fMaxWidth again.
				fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
			}
		} else {

			int iLineCount = 0;
			// Row count from the measured total; for example, a total of 1900 with fMaxWidth 838
			// gives ceil(2.27) = 3 rows.
			iLineCount = Mathf.CeilToInt(fTotalWidthSize/fMaxWidth);

			// (iLineCount-1)*30/2 is integer math but exact, because the product is always even.
			// For 3 rows y starts at 30 + 10 = 40, and for 2 rows at 15 + 5 = 20; each new row
			// then moves down by the word height plus 10.
			fLabelPosition_y = (iLineCount-1) * 30/2 + (iLineCount-1)*5.0f;

			for ( int i=0 ; i<arrExample01.Length ; i++ )
			{
				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj01.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample01[i].ToString();
				clone.transform.parent = Parent_ex01.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				// A word is first placed on the current row; if its right edge then reaches
				// fMaxWidth, it is moved to the start of the next row. Example: fMaxWidth 500,
				// cursor 430, width 80. The word is placed at 430 and the cursor goes to 520,
				// which is at least 500, so x resets to 30, y drops by height+10, the word is
				// placed again there and the cursor ends at 120.
				if ( fLabelPosition_x <= fMaxWidth ) {
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;

					if ( fLabelPosition_x >= fMaxWidth ) {
						fLabelPosition_x = 30.0f;
						fLabelPosition_y = fLabelPosition_y - vec.y - 10.0f;
						clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);

						fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
					}
				} else {
					// Reached when the cursor is already beyond fMaxWidth before placing, for
					// example after a word wider than a row was wrapped; the word starts a new
					// row.
					fLabelPosition_x = 30.0f;
					fLabelPosition_y = fLabelPosition_y - vec.y - 10.0f;
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
				}

			}


		}

		//순서
		HashSet<int> mySet = new HashSet<int>();
		// Draws random indices until every index 0..n-1 is in the set, which ignores repeats. n is
		// at least 1 because Split always returns at least one string. The reveal order is the
		// order in which the set enumerates its indices.
		while (mySet.Count < listLabelObj01.Count) {
			mySet.Add (Random.Range (0, listLabelObj01.Count));
		}
		iIndexNumber1 = new List<int> (mySet);

		// Resets the shared cursor so that the next builder starts from the first row position.
		fLabelPosition_x = 30.0f;
		fLabelPosition_y  = 0.0f;
	}

	/// <summary>
	/// Same layout as set 1 but on Parent_ex02. The single-row path advances by 5-unit gaps, while
	/// the measured total counts 10 per gap.
	/// </summary>
	private void makeLabelObject2()
	{
		listLabelObj02 = new ArrayList();

		float fTotalWidthSize = (arrExample02.Length-1)*10.0f;

		for ( int i=0 ; i<arrExample02.Length ; i++ )
		{
			GameObject clone = Instantiate(Prefab_Label) as GameObject;
			clone.GetComponent<UILabel>().text = arrExample02[i].ToString();
			clone.transform.parent = Parent_ex02.transform;
			clone.GetComponent<UILabel>().MakePixelPerfect();
			Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;
			fTotalWidthSize += vec.x;
			NGUITools.Destroy (clone);
		}

		if ( fTotalWidthSize < fMaxWidth) {
			for ( int i=0 ; i<arrExample02.Length ; i++ )
			{
				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj02.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample02[i].ToString();
				clone.transform.parent = Parent_ex02.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, 0 , 0);
				clone.SetActive(false);

				fLabelPosition_x = fLabelPosition_x + vec.x + 5.0f;
			}
		} else {

			int iLineCount = 0;
			iLineCount = Mathf.CeilToInt(fTotalWidthSize/fMaxWidth);

			fLabelPosition_y = (iLineCount-1) * 30/2 + (iLineCount-1)*5.0f;

			for ( int i=0 ; i<arrExample02.Length ; i++ )
			{
				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj02.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample02[i].ToString();
				clone.transform.parent = Parent_ex02.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				if ( fLabelPosition_x <= fMaxWidth ) {
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;

					if ( fLabelPosition_x >= fMaxWidth ) {
						fLabelPosition_x = 30.0f;
						fLabelPosition_y = fLabelPosition_y - vec.y - 10.0f;
						clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);

						fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
					}
				} else {
					fLabelPosition_x = 30.0f;
					fLabelPosition_y = fLabelPosition_y - vec.y - 10.0f;
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
				}

			}

		}

		//순서
		HashSet<int> mySet = new HashSet<int>();
		while (mySet.Count < listLabelObj02.Count) {
			mySet.Add (Random.Range (0, listLabelObj02.Count));
		}
		iIndexNumber2 = new List<int> (mySet);

		fLabelPosition_x = 30.0f;
		fLabelPosition_y  = 0.0f;
	}

	/// <summary>
	/// Same layout as set 1 but on Parent_ex03. Single-row gaps are 5, and a row started from the
	/// beyond-width branch moves down by height+5 and advances by width+5.
	/// </summary>
	private void makeLabelObject3()
	{
		listLabelObj03 = new ArrayList();

		float fTotalWidthSize = (arrExample03.Length-1)*10.0f;

		for ( int i=0 ; i<arrExample03.Length ; i++ )
		{
			GameObject clone = Instantiate(Prefab_Label) as GameObject;
			clone.GetComponent<UILabel>().text = arrExample03[i].ToString();
			clone.transform.parent = Parent_ex03.transform;
			clone.GetComponent<UILabel>().MakePixelPerfect();
			Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;
			fTotalWidthSize += vec.x;
			NGUITools.Destroy (clone);
		}

		if ( fTotalWidthSize < fMaxWidth) {

			for ( int i=0 ; i<arrExample03.Length ; i++ )
			{
				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj03.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample03[i].ToString();
				clone.transform.parent = Parent_ex03.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, 0 , 0);
				clone.SetActive(false);

				fLabelPosition_x = fLabelPosition_x + vec.x + 5.0f;
			}
		} else {

			int iLineCount = 0;
			iLineCount = Mathf.CeilToInt(fTotalWidthSize/fMaxWidth);

			fLabelPosition_y = (iLineCount-1) * 30/2 + (iLineCount-1)*5.0f;

			for ( int i=0 ; i<arrExample03.Length ; i++ )
			{

				GameObject clone = Instantiate(Prefab_Label) as GameObject;
				listLabelObj03.Add(clone);
				clone.GetComponent<UILabel>().text = arrExample03[i].ToString();
				clone.transform.parent = Parent_ex03.transform;
				clone.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 vec = clone.GetComponent<UILabel>().font.CalculatePrintedSize( clone.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * (float)clone.GetComponent<UILabel>().font.size;

				if ( fLabelPosition_x <= fMaxWidth ) {
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;

					if ( fLabelPosition_x >= fMaxWidth ) {
						fLabelPosition_x = 30.0f;
						fLabelPosition_y = fLabelPosition_y - vec.y - 10.0f;
						clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);

						fLabelPosition_x = fLabelPosition_x + vec.x + 10.0f;
					}
				} else {
					fLabelPosition_x = 30.0f;
					fLabelPosition_y = fLabelPosition_y - vec.y - 5.0f;
					clone.transform.localPosition = new Vector3( fLabelPosition_x - (fMaxWidth/2) + 60.0f, fLabelPosition_y , 0);
					clone.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + vec.x + 5.0f;
				}

			}

		}

		//순서
		HashSet<int> mySet = new HashSet<int>();
		while (mySet.Count < listLabelObj03.Count) {
			mySet.Add (Random.Range (0, listLabelObj03.Count));
		}
		iIndexNumber3 = new List<int> (mySet);

		fLabelPosition_x = 30.0f;
		fLabelPosition_y  = 0.0f;
	}

	/// <summary>
	/// During second k (counting from 0), the label at iIndexNumber1[k] is activated, given a
	/// centre pivot and a punch-scale tween. With 3 words, seconds 0-1, 1-2 and 2-3 show entries 0,
	/// 1 and 2, and the loop stops once the time reaches 3.
	/// </summary>
	private IEnumerator ActiveLabel1(ArrayList listObj)
	{
		fWordsCountTime1 = listObj.Count;
		fNowTime1 = 0.0f;

		while ( fNowTime1 < fWordsCountTime1 )
		{
			fNowTime1 += Time.deltaTime;
			// On the last frame the time can pass the word count, making (int) time equal to
			// Count, which would index past the list, so index Count-1 is used instead. This
			// branch also runs after CorrectInCorrectTimer sets the time to the count.
			if ((int)fNowTime1 == listObj.Count){
				GameObject go = listObj[iIndexNumber1[ ((int)fNowTime1 - 1) ]] as GameObject;
				// The activeSelf check makes each label animate only once, even though its index
				// is looked up on every frame of its second. It also skips labels that
				// CorrectInCorrectTimer has already shown.
				if ( go != null && !go.activeSelf ) {
					go.SetActive (true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			} else {
				GameObject go = listObj[ iIndexNumber1[(int)fNowTime1] ] as GameObject;

				if ( go != null && !go.activeSelf ) {
					go.SetActive (true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			}

			yield return null;
		}

	}

	/// <summary>
	/// Same reveal for set 2, using its own timer fields and iIndexNumber2.
	/// </summary>
	private IEnumerator ActiveLabel2(ArrayList listObj)
	{
		fWordsCountTime2 = listObj.Count;
		fNowTime2 = 0.0f;
		
		while ( fNowTime2 < fWordsCountTime2 )
		{
			fNowTime2 += Time.deltaTime;

			if ((int)fNowTime2 == listObj.Count){
				GameObject go = listObj[iIndexNumber2[((int)fNowTime2 - 1)]] as GameObject;
				if (go != null && !go.activeSelf) {
					go.SetActive(true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			} else {
				GameObject go = listObj[iIndexNumber2[(int)fNowTime2]] as GameObject;
				
				if (go != null && !go.activeSelf) {
					go.SetActive(true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			}

			yield return null;
		}
		
	}

	/// <summary>
	/// Same reveal for set 3, using its own timer fields and iIndexNumber3.
	/// </summary>
	private IEnumerator ActiveLabel3(ArrayList listObj)
	{
		fWordsCountTime3 = listObj.Count;
		fNowTime3 = 0.0f;

		while ( fNowTime3 < fWordsCountTime3 )
		{
			fNowTime3 += Time.deltaTime;

			if ((int)fNowTime3 == listObj.Count){
				GameObject go = listObj[iIndexNumber3[ ((int)fNowTime3 - 1) ]] as GameObject;
				if ( go != null && !go.activeSelf ) {
					go.SetActive (true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			} else {
				GameObject go = listObj[ iIndexNumber3[(int)fNowTime3] ] as GameObject;
				
				if ( go != null && !go.activeSelf ) {
					go.SetActive (true);
					go.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale( go, iTween.Hash("x",5, "y", 5) );
				}
			}

			yield return null;
		}
		
	}

	/// <summary>
	/// Resets all three boxes to the plain sprite and highlights only the tapped one; any number
	/// other than 1-3 leaves all three plain.
	/// </summary>
	private void CheckOnTap(int iSelectNumber)
	{

		Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";

		if ( iSelectNumber == 1) {
			Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		} else if ( iSelectNumber == 2 ) {
			Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		} else if ( iSelectNumber == 3 ) {
			Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		}

	}

	/// <summary>
	/// Plays the correct or wrong sound with looping off and starts CorrectInCorrectTimer for the
	/// matching box. A number outside 1-3 plays the wrong sound but starts no timer.
	/// </summary>
	private void CheckCorrect(int iSelectNumber)
	{
		Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";

		if ( iSelectNumber == iCorrectNumber ) {
			// PlaySound may return null; loop is turned off only on a returned source.
			AudioSource SE = SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			if (SE != null)
				SE.loop = false;

			if ( iSelectNumber == 1 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex01, Ex_01_BG, true, iSelectNumber ));
			} else if ( iSelectNumber == 2 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex02, Ex_02_BG, true, iSelectNumber ));
			} else if ( iSelectNumber == 3 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex03, Ex_03_BG, true, iSelectNumber ));
			}

		} else {
			AudioSource SE = SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			if (SE != null)
				SE.loop = false;

			if ( iSelectNumber == 1 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex01, Ex_01_BG, false, iSelectNumber ));
			} else if ( iSelectNumber == 2 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex02, Ex_02_BG, false, iSelectNumber ));
			} else if ( iSelectNumber == 3 ) {
				StartCoroutine( CorrectInCorrectTimer ( Parent_ex03, Ex_03_BG, false, iSelectNumber ));
			}

		}

	}

	/// <summary>
	/// Shows the result for one box over 3 seconds: reveals words, recolours the box, adds an icon,
	/// saves the outcome under DICT_TUTO_NEXT_KEY and notifies the tutorial object. The icon is
	/// removed after 1 second, and the box gets its final sprite at 3 seconds.
	/// </summary>
	private IEnumerator CorrectInCorrectTimer(GameObject parentGameObj, GameObject BackgroundObj, bool isCorrect, int iSelect)
	{
		float fTimerCount = 0.0f;

		ArrayList iconItem = new ArrayList();

		if ( iconItem != null ) {
			foreach(GameObject item in iconItem) {
				NGUITools.Destroy(item);
			}
		}

		// A correct pick reveals all the words of the picked box here; after a wrong pick, all
		// three sets are revealed further down instead.
		if ( iSelect == 1 && isCorrect == true ) {
			foreach(GameObject item in listLabelObj01) {
				item.SetActive(true);
			}
		} else if ( iSelect == 2 && isCorrect == true ) {
			foreach(GameObject item in listLabelObj02) {
				item.SetActive(true);
			}
		} else if ( iSelect == 3 ) {
			if ( isCorrect == true ) {
				foreach(GameObject item in listLabelObj03) {
					item.SetActive(true);
				}
			}
		}

		if ( isCorrect ) {

			// Setting every timer to its word count makes each reveal loop exit after its next
			// frame.
			fNowTime1 = fWordsCountTime1;
			fNowTime2 = fWordsCountTime2;
			fNowTime3 = fWordsCountTime3;

			BackgroundObj.GetComponent<UISprite>().spriteName = "btn_greenh106_bg";
			GameObject CorrectIcon = Instantiate(Correct_icon) as GameObject;

			iconItem.Add(CorrectIcon);

			CorrectIcon.transform.parent = parentGameObj.transform;
			// The icon's x is taken from box 1 whichever box was picked, while the icon is
			// parented to the picked box's parent; its z is -10 here and -2 for the incorrect
			// icon.
			CorrectIcon.transform.localPosition = new Vector3( Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x/2, 0 , -10);
			CorrectIcon.transform.localScale = new Vector3( 1, 1 , 1);
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_CORRECT");
		} else  if( !isCorrect ) {
			// A wrong pick leaves the reveal timers running, but because every label is activated
			// here, their remaining steps skip the punch tween.
			BackgroundObj.GetComponent<UISprite>().spriteName = "btn_redh106_bg";
			GameObject IncorrectIcon = Instantiate(Incorrect_icon) as GameObject;

			iconItem.Add(IncorrectIcon);

			IncorrectIcon.transform.parent = parentGameObj.transform;
			IncorrectIcon.transform.localPosition = new Vector3( Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x/2, 0 , -2);
			IncorrectIcon.transform.localScale = new Vector3( 1, 1 , 1);

			foreach(GameObject item in listLabelObj01) {
				item.SetActive(true);
			}
			foreach(GameObject item in listLabelObj02) {
				item.SetActive(true);
			}
			foreach(GameObject item in listLabelObj03) {
				item.SetActive(true);
			}

			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_INCORRECT");
		}
		// Needs an object tagged Dictation_Tutorial; without one, FindGameObjectWithTag returns
		// null and the SendMessage call throws.
		GameObject sendMsg = GameObject.FindGameObjectWithTag("Dictation_Tutorial");
		sendMsg.SendMessage ("MainMentNext");

		// Runs for 3 seconds of frame time; from 1 second on, the icon is destroyed, and the
		// destroy call repeats on each later frame.
		while ( fTimerCount <3.0f ) {
			fTimerCount += Time.deltaTime;

			if( fTimerCount > 1.0f && iconItem != null ) {
				foreach(GameObject item in iconItem) {
					NGUITools.Destroy(item);
				}
			}

			yield return null;
		}

		// At the end the box gets the yellow sprite, not the plain sprite that CheckOnTap and
		// CheckCorrect reset boxes to.
		BackgroundObj.GetComponent<UISprite>().spriteName = "btn_yellowsample_bg";
		foreach(GameObject item in iconItem) {
			NGUITools.Destroy(item);
		}

	}



}
