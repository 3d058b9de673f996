/*
 * Prepares the word labels of a sentence for one listening sequence. It sets the speed badge
 * sprite from the sequence type and then changes each label's blank state for that type. SEQ_2
 * turns words into dotted blanks, SEQ_3 to SEQ_5 reveal a number of random dotted blanks as hints
 * based on the sentence's word count, and SEQ_6 shows the words. The caller's list is changed in
 * place and returned.
 */
using UnityEngine;
using System.Collections;

public class ListeningSequenceSetting : MonoBehaviour {

	public UISprite SpeedImage;

	private ArrayList _labelData;
	private string[] _velocityData;

	// 시퀀스 타입별 힌트 개수 정리
	public ArrayList OnEachSequenceSetting(ArrayList list, ListeningSequenceType type) {
		// The effect sound plays for every sequence type except SEQ_2.
		if(type != ListeningSequenceType.SEQ_2) {
			SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);
		}
		
		_labelData = new ArrayList();
		// The listening_speed option is split on '/' and must give exactly five entries, one for
		// each of SEQ_2 to SEQ_6, such as "1.0/1.2/1.4/1.5/2.0". Any other count resets all five
		// entries to "1.0".
		_velocityData = ValueManager.getInstance.OnCompanyOption.getObject("listening_speed", string.Empty).ToString().Trim().Split('/');

		if(_velocityData.Length != 5) {
			_velocityData = new string[5];
			for(int i = 0; i < _velocityData.Length; i++) {
				_velocityData.SetValue("1.0", i);
			}
		}

		// From here _labelData refers to the caller's list, so state changes below affect the
		// caller's label objects directly.
		_labelData = list;
		string text = string.Empty;
		int textCount = 0;
		
		// 문장의 총 개수
		foreach(GameObject go in _labelData) {
			// The texts of all labels are joined with spaces so that words inside a single label
			// are counted separately.
			text = text + go.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + " ";
		}

		text = text.Trim();

		// Splitting on single spaces counts empty entries too. An empty list gives "", which
		// splits into one entry, so textCount is 1.
		string[] words = text.Split(' ');
		textCount = words.Length;
		
		// 각 시퀀스별 속도 조절
		SpeedImage.spriteName = OnVelocitySetting(type);
		
		// Every label that is not SIMILAR, LINKING or already LABEL becomes a dotted blank.
		if(type == ListeningSequenceType.SEQ_2) {
			for(int i = 0; i < _labelData.Count; i++) {
				if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR &&
					(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING &&
					(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL) {
					(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.DOTLINE);
					GameObject go = _labelData[i] as GameObject;
					_labelData[i] = go;
				}
			}
		} else if(type == ListeningSequenceType.SEQ_3) {
			// OnHintSet only considers labels that are already in the DOTLINE state, and this
			// branch does not set any. For example, 22 words fall into the 20 to 25 band and get 3
			// hints.
			if(26 <= textCount) {
				OnHintSet(4);
			} else if(20 <= textCount) {
				OnHintSet(3);			
			} else if(15 <= textCount) {
				OnHintSet(2);
			} else if(11 <= textCount) {
				OnHintSet(2);
			} else if(6 <= textCount) {
				OnHintSet(1);
			} else {
				OnHintSet(0);
			}
		} else if(type == ListeningSequenceType.SEQ_4) {
			if(26 <= textCount) {
				OnHintSet(4);
			} else if(20 <= textCount) {
				OnHintSet(3);			
			} else if(15 <= textCount) {
				OnHintSet(2);
			} else if(11 <= textCount) {
				OnHintSet(2);
			} else if(6 <= textCount) {
				OnHintSet(1);
			} else {
				OnHintSet(0);
			}
		} else if(type == ListeningSequenceType.SEQ_5) {
			// Unlike SEQ_3 and SEQ_4, 26 or more words give 5 hints, 20 to 25 words give 4, and
			// even fewer than 6 words still give 1.
			if(26 <= textCount) {
				OnHintSet(5);
			} else if(20 <= textCount) {
				OnHintSet(4);			
			} else if(15 <= textCount) {
				OnHintSet(2);
			} else if(11 <= textCount) {
				OnHintSet(2);
			} else if(6 <= textCount) {
				OnHintSet(1);
			} else {
				OnHintSet(1);
			}
		} else if (type == ListeningSequenceType.SEQ_6) {
			// This requires a ListeningManager on the same GameObject. Every label except SIMILAR
			// and LINKING ones is then shown as a plain label.
			base.gameObject.GetComponent<ListeningManager>().CalbezoExplain.SetActive(true);
			for(int i = 0; i < _labelData.Count; i++) {
				if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR &&
					(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING) {
					(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
					GameObject go = _labelData[i] as GameObject;
					_labelData[i] = go;
				}
			}
		}
		
		// Punches the speed badge once its sprite has been chosen.
		iTween.PunchScale(SpeedImage.gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.5f));
		
		return _labelData;
	}

	/// <summary>
	/// Reveals hint randomly chosen dotted blanks as plain labels. A hint of 0 returns without
	/// changing anything.
	/// </summary>
	private void OnHintSet(int hint) {
		if(hint == 0) {
			return;
		}
		
		// Collects the list positions of all labels that are currently DOTLINE.
		ArrayList count = new ArrayList();
		for(int i = 0; i < _labelData.Count; i++) {
			if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.DOTLINE) {
				count.Add(i);
			}
		}

		if(0 < count.Count) {
			// count의 배열을 섞어준다.
			System.Random random = new System.Random();
			for(int i = 0; i < count.Count; i++) {
				object temp = count[i];
				// This is a Fisher–Yates shuffle: position i is swapped with a random position
				// from i to the end. For example, with 4 entries at i = 1, Next(3) + 1 picks from
				// 1 to 3.
				int randomIndex = random.Next(count.Count - i) + i;
				count[i] = count[randomIndex];
				count[randomIndex] = temp;
			}
			
			// 랜덤으로 뽑힌 인덱스번호로 글자를 보여준다.
			for(int i = 0; i < hint; i ++) {
				// Nothing is revealed unless there are more dotted blanks than hints. With 3
				// blanks and a hint of 2, positions count[0] and count[1] are revealed, but with 2
				// blanks none are.
				if(count.Count <= hint) {
					break;
				}
				
				int index = (int)count[i];
				(_labelData[index] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
				GameObject go = _labelData[index] as GameObject;
				_labelData[index] = go;
			}		
		}
	}
	
	/// <summary>
	/// SEQ_1_1 to SEQ_1_3 use fixed badges, SEQ_2 to SEQ_6 read their option entries in order, and
	/// any other type gets li_1_0.
	/// </summary>
	private string OnVelocitySetting(ListeningSequenceType type) {
		if(type == ListeningSequenceType.SEQ_1_1) {
			return "li_2_0";
		} else if(type == ListeningSequenceType.SEQ_1_2) {
			return "li_1_5";
		} else if(type == ListeningSequenceType.SEQ_1_3) {
			return "li_1_2";
		} else if(type == ListeningSequenceType.SEQ_2) {
			return OnVelocityArrayToString(_velocityData[0]);
		} else if(type == ListeningSequenceType.SEQ_3) {
			return OnVelocityArrayToString(_velocityData[1]);
		} else if(type == ListeningSequenceType.SEQ_4) {
			return OnVelocityArrayToString(_velocityData[2]);
		} else if(type == ListeningSequenceType.SEQ_5) {
			return OnVelocityArrayToString(_velocityData[3]);
		} else if(type == ListeningSequenceType.SEQ_6) {
			return OnVelocityArrayToString(_velocityData[4]);
		}
		
		return "li_1_0";
	}
	
	/// <summary>
	/// Maps a speed string, ignoring surrounding whitespace, to its badge sprite. Any unlisted
	/// value such as "1.3" falls back to li_1_0.
	/// </summary>
	private string OnVelocityArrayToString(string str) {
		if(("2.0").Equals(str.Trim())) {
			return "li_2_0";
		} else if(("1.5").Equals(str.Trim())) {
			return "li_1_5";
		} else if(("1.4").Equals(str.Trim())) {
			return "li_1_4";
		} else if(("1.2").Equals(str.Trim())) {
			return "li_1_2";
		} else if(("1.0").Equals(str.Trim())) {
			return "li_1_0";
		}
		
		return "li_1_0";
	}
}
