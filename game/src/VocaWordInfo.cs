/*
 * Steps through a word one character at a time. _correctWord has its spaces removed and is checked
 * against input, while _correctWordForDp keeps the spaces for display and has its own index.
 */
using System;

public class VocaWordInfo
{
    public string _correctWord;
    public string _correctWordForDp;
    private int _idx;
    private int _idxForDp;

    public VocaWordInfo(string word)
    {
        _correctWord = word.Replace(" ", string.Empty);
        _correctWordForDp = word;
    }

    public bool EqualsChar(string wordChar)
    {
        return _correctWord[_idx].ToString() == wordChar;
    }

    public string GetCurrentWordChar()
    {
        return _correctWord[_idx].ToString();
    }

    public int GetCurrentIndex()
    {
        return _idx;
    }

    public string NextChar()
    {
        return _correctWord[_idx++].ToString();
    }

    public string NextDp()
    {
        string blank = string.Empty;

        // Any spaces before the next letter are skipped and returned along with it, so "a b"
        // yields "a" and then " b".
        while (_correctWordForDp[_idxForDp].ToString() == " ")
        {
            _idxForDp++;
            blank += " ";
        }

        return blank +  _correctWordForDp[_idxForDp++].ToString();
    }

    public void Reset()
    {
        _idx = 0;
        _idxForDp = 0;
    }

    public bool CanNext()
    {
        // This is true while _idx is inside the word; for a length of 3, it turns false after
        // three NextChar calls.
        return _correctWord.Length >= (_idx + 1);
    }

    public bool IsCompleted()
    {
        return !CanNext();
    }

    public int GetCount()
    {
        return _correctWord.Length;
    }
}
