/*
 * Fades the gray layer's alpha up to 1 over 0.3 seconds when started; DestroyRoot removes the
 * whole object.
 */
using UnityEngine;

public class SceneFadeManager : MonoBehaviour
{
    public UITexture grayLayer;

    private void Start()
    {
        TweenAlpha.Begin(grayLayer.gameObject, 0.3f, 1);
    }

    private void DestroyRoot()
    {
        Destroy(this.gameObject);
    }
}
