/*
 * Holds one vocabulary item: its word and translation, sound paths and clips, bomb state, and
 * flags for right answer and played. The constructor sets every string to empty and the bomb state
 * to BOMB_1, so an unfilled path reads as empty. The rounds use the empty second path to decide on
 * the blink.
 */
using UnityEngine;

public class SpeedVocaWordInfo 
{
	public string word;
	public string transWord;
    public string sound_nm_full_path;
    public string hyeryun_sound_full_path;
    public SpeedVocaManager.BombState bombState;
    public bool isRightAnswer;
    public bool isPlayed;
    public string chap_sent_cd;
    public Sound sound01;
    public Sound sound02;
    
    public SpeedVocaWordInfo()
    {
        word = string.Empty;
        transWord = string.Empty;
        sound_nm_full_path = string.Empty;
        hyeryun_sound_full_path = string.Empty;

        bombState = SpeedVocaManager.BombState.BOMB_1;
        isRightAnswer = false;
        isPlayed = false;

        chap_sent_cd = string.Empty;
    }
}
