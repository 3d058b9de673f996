/*
 * Turns clicks on tutorial buttons into messages for the Voca_Tutorial object, choosing the
 * message by targetName.
 */
using UnityEngine;

public class VocaTutorialSEQEventReceiver : MonoBehaviour {
	/// <summary>
	/// RE01 to RE04 send choices 1 to 4 to ValidationAnswer; Answer_BTN01 and Answer_BTN02 send the
	/// text of the first UILabel on this object or its children to ValidationSpell; any other name
	/// does nothing.
	/// </summary>
	public string targetName;
	
	/// <summary>
	/// The choice travels as a string because SendMessage passes one object argument, which
	/// ValidationAnswer then parses.
	/// </summary>
	void OnClick () {
		if(targetName.Equals("RE01")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationAnswer", "1");
			}
		}else if(targetName.Equals("RE02")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationAnswer", "2");
			}
		}else if(targetName.Equals("RE03")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationAnswer", "3");
			}
		}else if(targetName.Equals("RE04")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationAnswer", "4");
			}
		}else if(targetName.Equals("Answer_BTN01")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationSpell", gameObject.GetComponentInChildren<UILabel>().text);
			}
		}else if(targetName.Equals("Answer_BTN02")){
			GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if (md != null) {
				md.SendMessage("ValidationSpell",gameObject.GetComponentInChildren<UILabel>().text);
			}
		}
	}
}
