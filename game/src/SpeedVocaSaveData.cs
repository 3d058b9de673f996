/*
 * Holds the state of a game in progress: word lists, wrong-answer indices, round, timers, lives,
 * run time and remaining word count. The constructor makes the three lists empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedVocaSaveData
{
    public List<SpeedVocaWordInfo> WordInfo;
    public List<SpeedVocaWordInfo> R3WordInfo;
    public List<int> WordIncorrectList;

    public SpeedVocaManager.Round Round;

    public float TotalTime;
    public float CurrentTime;

    public int Life;
    public string Run_time;

    public int RemainWordCount;
    
    public SpeedVocaSaveData()
    {
        WordInfo = new List<SpeedVocaWordInfo>();
        R3WordInfo = new List<SpeedVocaWordInfo>();
        WordIncorrectList = new List<int>();
    }
}
