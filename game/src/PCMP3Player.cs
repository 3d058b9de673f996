/*
 * Drives Windows MCI through mciSendString from winmm.dll, using one fixed alias, MediaFile. Every
 * method addresses that alias, so only one file can be open at a time. Open must come before the
 * other calls. Stop also closes the device, so another Open is needed before playing again.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

public class PCMP3Player
{
    [DllImport("winmm.dll", EntryPoint = "mciSendString")]
    static extern long mciSendString(string strCommand, StringBuilder strReturn, int iReturnLength, int bla);
    /// <summary>
    /// Keeps the last command string that was sent.
    /// </summary>
    private static string Pcommand;
    public static void Open(string sFileName)
    {
        // The path is wrapped in double quotes in the command, so any quotes inside it are removed
        // first; a null name becomes an empty path.
        Pcommand = "open \"" + (sFileName ?? string.Empty).Replace("\"", string.Empty) + "\" type mpegvideo alias MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }
    public static void Play()
    {
        Pcommand = "play MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }
    public static void Pause()
    {
        Pcommand = "pause MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }
    public static void Stop()
    {
        Pcommand = "stop MediaFile";
        mciSendString(Pcommand, null, 0, 0);
        // Closing here releases the alias, so a later Open can reuse the name MediaFile.
        Close();
    }
    private static void Close()
    {
        Pcommand = "close MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }
    public static Int64 Length()
    {
        StringBuilder SB = new StringBuilder(128);
        mciSendString("status MediaFile length", SB, 128, 0);
        // MCI writes the answer as text into the 128-character buffer, and the result is that text
        // parsed as a number.
        return Int64.Parse(SB.ToString());
    }
    public static Int64 Position()
    {
        StringBuilder SB = new StringBuilder(128);
        mciSendString("status MediaFile position", SB, 128, 0);
        return Int64.Parse(SB.ToString());
    }
    public static Boolean Mode()
    {
        StringBuilder SB = new StringBuilder(128);
        mciSendString("status MediaFile mode", SB, 128, 0);
        // True only for the exact status word "playing"; paused, stopped or any other mode gives
        // false.
        if (SB.ToString().Trim().Equals("playing"))
            return true;
        return false;
    }

    /// <summary>
    /// MCI speed is in thousandths, so the value is sent as a plain number.
    /// </summary>
    public static void PitchTo(int pitch)
    {
        StringBuilder SB = new StringBuilder(128);
        mciSendString("set MediaFile speed " + pitch, SB, 128, 0);
    }
}
