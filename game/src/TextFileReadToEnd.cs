using UnityEngine;


/// <summary>
/// Opens both text files and closes them without reading, then sets the labels to "test". The paths
/// are relative to the working directory, so a file that is not present there is skipped.
/// </summary>
public class TextFileReadToEnd : MonoBehaviour
{
    public GameObject TermsAndConditionsText;
    public GameObject PrivateAndPolicyText;

    void Start()
    {
        System.IO.StreamReader objReader = null;
        System.IO.FileInfo objFile = null;

        objFile = new System.IO.FileInfo("Assets/Resources/Textures/LoginRegist/termsAndconditions.txt");

        if (objFile.Exists)
        {
            objReader = objFile.OpenText();

            objReader.Close();
        }

        System.IO.StreamReader objReader02 = null;
        System.IO.FileInfo objFile02 = null;

        objFile02 = new System.IO.FileInfo("Assets/Resources/Textures/LoginRegist/privateAndpolicy.txt");

        if (objFile02.Exists)
        {
            objReader02 = objFile02.OpenText();
            objReader02.Close();
        }

        TermsAndConditionsText.GetComponent<UILabel>().text = "test";
        PrivateAndPolicyText.GetComponent<UILabel>().text = "test";
    }

    void Update()
    {

    }
}
