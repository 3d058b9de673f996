/*
 * Handles the result popup's buttons by targetName. Rematch asks the object tagged UIRoot to start
 * a rematch with the number in targetNo, then closes the popup. Close reloads the lobby data,
 * closes the popup and the battle room. Room close only closes the room.
 */
using UnityEngine;

public class BattleResultEventReceiver : MonoBehaviour
{
    private GameObject	root;
    
    public string	  	targetName;
    public UILabel 		targetNo;

    void OnClick()
    {
        SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        if ("REMATCH_BTN".Equals(targetName))
        {
            root = GameObject.FindGameObjectWithTag("UIRoot");
            
            if (root != null)
            {
                // The popup is destroyed only when a UIRoot object was found. Otherwise the click
                // only plays the sound.
                root.SendMessage("RematchStart", targetNo.text);
                
				        Destroy(transform.root.gameObject);
            }
        }
        else if ("CLOSE_BTN".Equals(targetName))
        {
            // go to battle lobby.
            GameObject lobby = GameObject.FindGameObjectWithTag("UIRoot");
            if (lobby != null)
            {
                // The UIRoot object must carry a BattleLobby component, or GetComponent returns
                // null here.
                lobby.GetComponent<BattleLobby>().StartLoadData();
            }
		    
			      Destroy(transform.root.gameObject);

            // close connection.
			      if (BattleSocketManager._room != null)
			      {
				      BattleSocketManager._room.Close();
			      }
        }
        else if ("ROOM_CLOSE_BTN".Equals(targetName))
        {
            // close connection.
			      if (BattleSocketManager._room != null)
			      {
				      BattleSocketManager._room.Close();
			      }
        }
    }
}
