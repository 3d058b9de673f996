using System;
using System.IO;
using UnityEngine;

/// <summary>Writes an AudioClip as a 16-bit PCM WAV file, at the clip's rate and channel count.</summary>
public static class WaveHelper
{
	/// <summary>Writes dirPath/fileName; with overwrite false a file already there is kept.</summary>
	public static void MicToWaveSave(string dirPath, string fileName, AudioClip clip, bool overwrite)
	{
		string path = Path.Combine(dirPath, fileName);
		if (overwrite || !File.Exists(path))
			Write(path, clip);
	}

	public static void Write(string path, AudioClip clip)
	{
		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write("RIFF".ToCharArray());
			w.Write(36 + samples.Length * 2);
			w.Write("WAVEfmt ".ToCharArray());
			w.Write(16);
			w.Write((short)1);
			w.Write((short)clip.channels);
			w.Write(clip.frequency);
			w.Write(clip.frequency * clip.channels * 2);
			w.Write((short)(clip.channels * 2));
			w.Write((short)16);
			w.Write("data".ToCharArray());
			w.Write(samples.Length * 2);
			foreach (float s in samples)
				w.Write((short)(Mathf.Clamp(s, -1f, 1f) * short.MaxValue));
		}
	}
}

/// <summary>Saves a word recording as Consts.contentsRootPath/voca_record/fileName; false when it cannot be written.</summary>
public static class SaveToWav
{
	public static bool Save(string fileName, AudioClip clip)
	{
		try
		{
			WaveHelper.Write(Consts.contentsRootPath + "voca_record" + Path.DirectorySeparatorChar + fileName, clip);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError("SaveToWav: " + e.Message);
			return false;
		}
	}
}
