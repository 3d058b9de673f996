/*
 * Gzips one file beside itself: it reads the whole file into memory, writes it at level 9 to a
 * file with the same name but a .gz extension, and closes both streams in finally.
 */
using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class Zipper
{
	public static void Zip(string fullFileName)
	{
		Stream inStream = null;
		GZipOutputStream outStream = null;
		try
		{
			inStream = System.IO.File.OpenRead(fullFileName);
			long s = inStream.Length;
			// The buffer holds the whole file, so memory use equals the file's size.
			byte[] bb = new byte[s];
			inStream.Read(bb, 0, bb.Length);
			FileInfo fi = new FileInfo(fullFileName);
			// ChangeExtension replaces only the last extension, e.g. "log.txt" becomes "log.gz";
			// File.Create overwrites an existing file.
			string newFile = fi.DirectoryName + System.IO.Path.DirectorySeparatorChar + System.IO.Path.ChangeExtension(fi.Name, ".gz");
			Stream s1 = System.IO.File.Create(newFile);
			outStream = new GZipOutputStream(s1);
			outStream.SetLevel(9);
			outStream.Write(bb, 0, bb.Length);
			outStream.Flush();
		}
		finally
		{
			if (inStream != null) inStream.Close();
			// Closing the gzip stream finishes the compressed data and also closes s1.
			if (outStream != null) outStream.Close();
		}
	}
}
