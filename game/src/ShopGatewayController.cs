/*
 * Runs once when the gateway scene starts and makes sure background music is playing. It checks
 * every AudioSource on the SoundManager object. If any looping source is stopped, it resumes the
 * track whose name was saved in PlayerPrefs. If no name was saved, it starts a random pick from
 * two background tracks.
 */
using UnityEngine;

public class ShopGatewayController : MonoBehaviour  
{
    public GameObject MainContents;

    private string B2C_HOMEPAGE_URL;

    void Start ()
    {
        bool isPlaying = true;
        AudioSource[] audioSources = SoundManager.Instance.GetComponents<AudioSource>();
        foreach (var source in audioSources)
        {
            // One stopped looping source is enough to mark music as not playing, even if another
            // looping source is playing.
            if (source.loop && !source.isPlaying)
            {
                isPlaying = false;
            }
        }

        if (!isPlaying)
        {
            string soundName = PlayerPrefs.GetString("StoredSoundName");

            if (! string.IsNullOrEmpty(soundName))
            {
                // The stored name is used as a lookup key, and the cast yields null when the entry
                // is not an AudioSource, so nothing plays in that case.
                AudioSource audioSource = SoundManager.StoredAudioSource[soundName] as AudioSource;
                if (audioSource != null)
                {
                    audioSource.Play();
                }
            }
            else
            {
                SoundManager.PlayBGSoundRandomly(true, 
                new Sound[] 
                { 
                    Sound.BGM_COM_BC, 
                    Sound.BGM_COM_LH 
                });
            }
        }
    }
}
