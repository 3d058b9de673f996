// Stand-in for Unity's Microphone: one device, which records silence, or the WAV file named by the setting PLAYER_MICROPHONE_WAV ("none": no device).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Microphone
	{
		static AudioClip clip;
		static float started;
		static bool loop, recording;

		public static string[] devices { get { return Environment.GetEnvironmentVariable("PLAYER_MICROPHONE_WAV") == "none" ? new string[0] : new[] { "Microphone" }; } }

		/// <summary>Records into a new mono clip of lengthSec seconds; what End has not reached by then stays silent (unscaled game time).</summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
			clip.SetData(Heard(frequency, clip.samples), 0);
			started = Time.realtimeSinceStartup;
			Microphone.loop = loop;
			recording = true;
			return clip;
		}

		/// <summary>Stops recording: the part of the clip not reached yet is silence.</summary>
		public static void End(string deviceName)
		{
			if (!recording) return;
			int recorded = (int)Math.Min((Time.realtimeSinceStartup - started) * clip.frequency, clip.samples);
			if (!loop && recorded < clip.samples) clip.SetData(new float[clip.samples - recorded], recorded);
			recording = false;
		}

		/// <summary>What the device hears: the setting's WAV file (16-bit PCM, mixed to mono, at the asked rate), then silence.</summary>
		static float[] Heard(int frequency, int count)
		{
			var heard = new float[count];
			string file = Environment.GetEnvironmentVariable("PLAYER_MICROPHONE_WAV");
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return heard;
			byte[] wav = File.ReadAllBytes(file);
			if (wav.Length < 44 || BitConverter.ToInt16(wav, 34) != 16) return heard;
			int channels = Math.Max((int)BitConverter.ToInt16(wav, 22), 1), rate = BitConverter.ToInt32(wav, 24);
			int data = 12;
			while (data + 8 <= wav.Length && Encoding.ASCII.GetString(wav, data, 4) != "data") data += 8 + BitConverter.ToInt32(wav, data + 4);
			long frames = (wav.Length - data - 8) / (2 * channels);
			for (int i = 0; i < count; i++)
			{
				long frame = (long)i * rate / frequency;
				if (frame >= frames) break;
				float sum = 0;
				for (int c = 0; c < channels; c++) sum += BitConverter.ToInt16(wav, data + 8 + (int)(frame * channels + c) * 2) / 32768f;
				heard[i] = sum / channels;
			}
			return heard;
		}
	}
}
