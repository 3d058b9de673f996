using UnityEngine;

/// <summary>
/// Plays the ink attack sound when the effect spawns.
/// </summary>
public class BlackInkManager : MonoBehaviour
{
    // Use this for initialization
	void Start () {
		SoundManager.PlaySound(Sound.EFF_INK_ATTACK);
	}
}
