using UnityEngine;
using System.Collections;

public class FakeWordsDictionary
{
	public static int maxLength = 5;
	private static string jSonDictionary;
	/**
	 * @brief	찾는 단어에 대한 오답 단어를 랜덤하게 추출..
	 * @param	keyWord	찾고자 하는 단어
	 * @return	여러개의 가짜 정답을 '/'로 연결됨.
	*/
    private static System.Collections.ArrayList fakeList;
    /// <summary>
    /// Loads and parses the JSON once, then caches it. Returns the decoys for the first matching
    /// KeyWord, shuffled and joined with '/', or null if there is no match.
    /// </summary>
    public static string FakeWords(string keyWord)
    {
        if (fakeList == null)
        {
            TextAsset FakeText = ((TextAsset)Resources.Load("JSonData/FakeWordsDictionary", typeof(TextAsset)));
            jSonDictionary = FakeText.text;

            fakeList = JSonUtils.JSONStringToHashtable(jSonDictionary)["dictionary"] as ArrayList;
        }

        foreach (Hashtable hashTable in fakeList)
        {
			if(hashTable["KeyWord"].Equals(keyWord)){

				string[] wordArrayList = (hashTable["FakeWords"] as ArrayList).ToArray(typeof(string)) as string[];

				wordArrayList.ShuffleArray();

				return (string.Join("/", wordArrayList));
			}
		
		}

		return null;
	}
}
