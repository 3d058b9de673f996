/*
 * Routes a click to a handler chosen by the buttonKey string: the left and right letter buttons
 * send CubeAlphabetButton, with their label object, to the ancestor four levels up, and the cube
 * enter and exit keys message the object tagged VocaBattleRoot.
 */
using UnityEngine;

public class VocaBattleClickEventReceiver : MonoBehaviour 
{
    public string buttonKey;
    public GameObject Cube;
    public GameObject Common;
    public GameObject SingleCount;
    public GameObject OwnSet;
    public GameObject btnLText;
    public GameObject btnRText;

    private GameObject root;
    private void Start()
    {
        // Looked up once in Start, so the CUBE_IN and CUBE_OUT branches rely on that tagged object
        // existing when the scene starts.
        root = GameObject.FindGameObjectWithTag("VocaBattleRoot");
    }

	void OnClick () 
    {		
        if("BUTTON_LEFT".Equals(buttonKey))
        {
            GameObject roots = base.gameObject.transform.parent.parent.parent.parent.gameObject;
            roots.SendMessage("CubeAlphabetButton", btnLText);
        }
        else if ("BUTTON_RIGHT".Equals(buttonKey))
        {
            GameObject roots = base.gameObject.transform.parent.parent.parent.parent.gameObject;
            roots.SendMessage("CubeAlphabetButton", btnRText);
        }
        else if ("CUBE_IN".Equals(buttonKey))
        {
            root.SendMessage("CubeIn", Cube);
        }
        else if ("CUBE_OUT".Equals(buttonKey))
        {
            root.SendMessage("CubeOut");
        }
	}
}
