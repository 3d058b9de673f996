/*
 * Sends a save request or a delete request to the server and then removes its own object.
 * DontDestroyOnLoad keeps it alive through scene loads while the request runs. Either path waits
 * for the result through WWWFactory.isResult with a WWWRetry wrapper, parses the JSON reply when
 * there is no error, and destroys the object 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class SpeedVocaSaveDataConnect : MonoBehaviour 
{
    private void Awake()
    {
        // Keeps this object across scene changes so the request can finish.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// When isRemove is true, input is ignored and the delete request builds its own parameters.
    /// </summary>
    public void OnSaveData(Hashtable input, bool isRemove)
    {
        if (isRemove)
        { StartCoroutine(OnDeleteSaveData()); }
        else
        { StartCoroutine(OnConnect(input)); }
    }

    private IEnumerator OnConnect(Hashtable input)
    {
        // The request is built from the caller's hashtable as given.
        WWW www = WWWFactory.create("tp4019", input);
        WWWRetry retry = new WWWRetry(www, "tp4019", input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        if (string.IsNullOrEmpty(www.error))
        {
            Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);

            if ("0000".Equals(ht.getObject("result_code", string.Empty).ToString()))
            {
            }
        }

        // Runs whatever the outcome, so each instance handles a single request.
        Destroy(gameObject, 0.5f);
    }

    private IEnumerator OnDeleteSaveData()
    {
        // Identifies the saved data by service type SVO and the goods and chapter codes from
        // ValueManager, with empty strings when they are absent.
        Hashtable ht_input = new Hashtable();
        ht_input.Add("chap_serv_type", "SVO");
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());

        WWW www = WWWFactory.create("tp4031", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4031", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        if (string.IsNullOrEmpty(www.error))
        {
            Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);

            if ("0000".Equals(ht.getObject("result_code", string.Empty).ToString()))
            {
            }
        }

        Destroy(gameObject, 0.5f);
    }
}
