/*
 * Maps a grade letter to a multiplier: A and B give 0.7, C gives 1.0, D 1.25, E 1.5 and F 1.75.
 */
using UnityEngine;

public class Rule:MonoBehaviour
{
    public static float GoodsLevel(char ch)
    {
        float goodLevel = 0f;

        switch (ch)
        {
            case 'A':
            case 'B':
                goodLevel = 0.7f;
                break;
            case 'C':
                goodLevel = 1.0f;
                break;
            case 'D':
                goodLevel = 1.25f;
                break;
            case 'E':
                goodLevel = 1.5f;
                break;
            case 'F':
                goodLevel = 1.75f;
                break;
            // Any other character, including lowercase letters, gives the neutral 1.
            default:
                goodLevel = 1f;
                break;
        }
        
        return goodLevel;
    }
}
