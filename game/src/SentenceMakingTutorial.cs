/*
 * Runs the tutorial scene: it clears the sentence mode and starts tutorial music on awake, and
 * marks the socket channel as sentence making on start. On destroy, it logs the channel out, stops
 * the music and sets expert mode.
 */
using UnityEngine;

public class SentenceMakingTutorial : MonoBehaviour
{

    void Awake()
    {
        PlayerPrefs.DeleteKey("SENTENCE_MODE");
        SoundManager.PlayBGSound(Sound.BGM_STU_TT, true);
    }

    void Start()
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.SENTENCE_MAKING);
    }

    void OnDestroy()
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.LOGOUT);
        AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (bgm != null)
        {
            bgm.Stop();
        }

        // Writes a mode back whenever the scene is left, since Awake deleted the key.
        PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");
    }

}
