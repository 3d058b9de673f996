/*
 * Level-up popup that plays the level-up sound half a second after it starts. setLevel broadcasts
 * the level to child components for the number and the card background.
 */
using UnityEngine;
using System.Collections;

public class LevelupWindowController : MonoBehaviour {
		
	public UILabel wordLabel;
	
	IEnumerator Start()
	{
        yield return StartCoroutine(LevelupSoundPlay());
	}
    private IEnumerator LevelupSoundPlay()
    {
        yield return new WaitForSeconds(0.5f);

        SoundManager.PlaySound(Sound.EFF_SHP_LEL_UP);
    }
	
	public void setWordLabel(string word)
	{
		wordLabel.text = word; 
	}
	
	public void setLevel(string lv)
	{
		Hashtable param = new Hashtable();

        // The level string is raised by one before use, so "2" shows as 3. A non-numeric string
        // makes int.Parse throw.
        param.Add("level_number", int.Parse(lv) + 1);

        gameObject.BroadcastMessage("LoadNumber", param);
        gameObject.BroadcastMessage("LoadBackground", int.Parse(lv) + 1);
    }
	
	
	/// <summary>
	/// Called by message, for example from the OK button's destroyRoot, and removes the whole
	/// popup.
	/// </summary>
	private void destroyRoot()
	{
		Destroy(gameObject);
	}
}
