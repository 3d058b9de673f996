/*
 * Static logging helpers: E(Exception) writes the message and stack trace to the Unity error log.
 * Private helpers match a tag against prefix filters and compose a log line whose fields follow
 * the letters of logOrder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class Log : MonoBehaviour
{
	private static string logOrder = "DTS";
	private static string dateFormat = "[yyyy-MM-dd HH:mm:ss.fff]";
	private static List<string> logFilters = new List<string>();
	private static string logSeprator = " | ";

	static Log()
	{
		// filter string checking!
		// empty means ALL filter!
		logFilters.Add(string.Empty);
		logFilters.Add("NAME:BISSNESS");
		logFilters.Add("P");
	}
	
	public static void I(string tag, params object[] list)
	{
	}
	
	public static void W(string tag, params object[] list)
	{
	}

	public static void E(string tag, params object[] list)
	{
	}

	public static void E(Exception x)
	{
		string log = x.Message + "\r\n" + x.StackTrace;
		Debug.LogError(log);
	}

	#region private function
	private static bool IsContainsTag(string tag, List<string> logFilters)
	{
        foreach(var filter in logFilters)
		{
			if (true == tag.StartsWith(filter))
				return true;
		}
		return false;
	}
	
	private static string FilteringLog(string logOrder, string tag, object[] list)
	{
		StringBuilder builder = new StringBuilder();
		// Each letter adds a field: D the time in dateFormat, T the tag, and S the loaded level
		// name, or LOADING... while it is empty. Every letter, known or not, is followed by the
		// separator, so "DTS" gives date | tag | scene | .
		foreach( char character in logOrder.ToCharArray())
		{
			switch(character)
			{
			case 'S':
					if (string.IsNullOrEmpty(SystemSetting.loadedLevelName))
						builder.Append("LOADING...");
					else
						builder.Append(SystemSetting.loadedLevelName);
					break;
			case 'T':
					builder.Append(tag);
					break;
			case 'D':
					builder.Append(System.DateTime.Now.ToString(dateFormat));
					break;
			}
			builder.Append(logSeprator);
		}
		
		int index = 0;
		foreach( object obj in list )
		{
			// Arguments follow as numbered lines, for example {0}:value.
			builder.Append("{" + index++ + "}:" + obj.ToString()).AppendLine();
		}
		return builder.ToString();
    }

    #endregion
}
