/*
 * Animates a combo popup: it rises 30 units over 0.5 s and fades out over 1.5 s. Update removes it
 * once 1.5 s have passed since Start.
 */
using UnityEngine;

public class ComboStartNDestroy : MonoBehaviour {
    float beforeTime;

    void Start()
    {
        beforeTime = Time.time;
        TweenPosition.Begin(gameObject, 0.5f, new Vector3(gameObject.transform.localPosition.x, (gameObject.transform.localPosition.y + 30),0));
        TweenAlpha.Begin(gameObject, 1.5f, 0);
    }
    
    void Update()
    {
        float nowTime = Time.time - beforeTime;

        // The time limit matches the fade length, so the object is removed exactly as it becomes
        // fully transparent.
        if (nowTime >= 1.5f) {
            Destroy(gameObject);
        }
    }
}
