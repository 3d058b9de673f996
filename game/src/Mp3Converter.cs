/*
 * Declares the native decodeToWave function from lameHelper.dll so managed code can call it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class Mp3Converter
{
	/// <summary>
	/// Cdecl must match how the native function is exported.
	/// </summary>
	[DllImport("lameHelper.dll", CallingConvention = CallingConvention.Cdecl)]
	public static extern int decodeToWave(string src, string dst);
}
