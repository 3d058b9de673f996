using UnityEngine;

public class movieSample : MonoBehaviour {
    /// <summary>
    /// Being private and not marked serializable, this field never appears in the Inspector.
    /// </summary>
    AudioClip _audio;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
