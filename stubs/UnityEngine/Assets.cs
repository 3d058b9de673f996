// Stand-in for Unity's assets and Resources: blank placeholder art, silent audio clips, text assets from game/Resources.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode { Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, CapsLock = 301 }

	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A blank image of a size; LoadImage reads the size of a PNG or JPEG.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		internal Texture2D() : this(2, 2) { }
		/// <summary>Sends the pixels to the graphics card: there is none.</summary>
		public void Apply() { }
		/// <summary>A PNG of the texture's size, every pixel blank (transparent black).</summary>
		public byte[] EncodeToPNG()
		{
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 4]);
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8; header[9] = 6;
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			Chunk(png, "IHDR", header); Chunk(png, "IDAT", pixels.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8], crc = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint c = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data)) { c ^= b; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1)); }
			BinaryPrimitives.WriteUInt32BigEndian(crc, ~c);
			s.Write(head); s.Write(data); s.Write(crc);
		}
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			return data[0] == 0xFF && data[1] == 0xD8;
		}
	}

	public sealed class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
	}

	public sealed class Font : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	/// <summary>Silent unless samples are set: a length, in samples at a frequency, and the sample data written to it.</summary>
	public sealed class AudioClip : Object
	{
		public int samples = 44100, channels = 1, frequency = 44100;
		internal float[] pcm;
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		public bool isReadyToPlay { get { return true; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		/// <summary>Copies samples out from offsetSamples on, wrapping round at the end of the clip.</summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			int n = samples * channels;
			if (n == 0) return false;
			for (int i = 0; i < data.Length; i++) data[i] = pcm == null ? 0f : pcm[(offsetSamples * channels + i) % n];
			return true;
		}
		/// <summary>Writes samples in from offsetSamples on, wrapping round at the end of the clip.</summary>
		public bool SetData(float[] data, int offsetSamples)
		{
			int n = samples * channels;
			if (n == 0) return false;
			if (pcm == null) pcm = new float[n];
			for (int i = 0; i < data.Length; i++) pcm[(offsetSamples * channels + i) % n] = data[i];
			return true;
		}
	}

	/// <summary>A blank clip: no keys.</summary>
	public sealed class AnimationClip : Object { }

	/// <summary>A blank movie has no frames: it is ready at once and its playing ends as soon as it begins.</summary>
	public sealed class MovieTexture : Texture
	{
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return false; } }
		public AudioClip audioClip { get { return new AudioClip { name = name, samples = 0 }; } }
		public void Play() { }
		public void Pause() { }
		public void Stop() { }
	}

	internal static class Assets
	{
		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract || type == typeof(TextAsset)) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		/// <summary>An AudioClip from the bytes of a WAV file: its length is read from the header.</summary>
		internal static AudioClip Clip(string name, byte[] wav)
		{
			var c = new AudioClip { name = name };
			if (wav != null && wav.Length >= 44 && Encoding.ASCII.GetString(wav, 0, 4) == "RIFF")
			{
				c.channels = BitConverter.ToInt16(wav, 22);
				c.frequency = BitConverter.ToInt32(wav, 24);
				int bytesPerSample = Math.Max(1, BitConverter.ToInt16(wav, 34) / 8);
				c.samples = (wav.Length - 44) / (bytesPerSample * Math.Max(1, c.channels));
			}
			return c;
		}
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file = FileFor(path);
			if (file != null) return FromFile(file);
			Type kind = Engine.PlaceholderFolders.Where(p => path.StartsWith(p.Key)).Select(p => p.Value).FirstOrDefault();
			if (kind == typeof(GameObject) || Engine.Prefabs.ContainsKey(path)) return Engine.LoadPrefab(path);
			if (kind == null && type == typeof(Object)) return null;
			Type t = type != typeof(Object) ? type : kind;
			return typeof(Component).IsAssignableFrom(t) ? null : Assets.Blank(t, path.Substring(path.LastIndexOf('/') + 1));
		}
		/// <summary>Every loaded object of the type, inactive ones too.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.LiveObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
		}
		/// <summary>Assets here are plain objects that the runtime frees once nothing holds them: nothing is left to unload.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Select(FromFile).OfType<T>().ToArray();
		}

		static string FileFor(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
		}
		static Object FromFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] data = File.ReadAllBytes(file);
			if (file.EndsWith(".wav")) return Assets.Clip(name, data);
			return new TextAsset { name = name, data = data };
		}
	}
}
