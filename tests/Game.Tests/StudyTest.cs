using System;
using System.Collections;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the study scene tests share: reaching a chapter from the library, typing, what the server received.</summary>
	public abstract class StudyTest : GameTest
	{
		/// <summary>Logs in, downloads the book from its detail in the library and starts a chapter from its tab of the chapter list.</summary>
		protected void OpenChapter(string email, string goodsCode, string kind, string chapterCode, string scene, string password = "pass1234")
		{
			StartAtLogin();
			LogIn(email, password);
			RunUntilScene("Main");
			Click("LibraryBtn");
			RunUntilScene("Library");
			Click("btn_category");
			RunUntil(() => Find("BookGrid/" + goodsCode) != null, "the book");
			Click("BookGrid/" + goodsCode);
			RunUntil(() => Find("btn_download") != null && Label("txt_goods_name") != string.Empty, "the book detail");
			Click("btn_download");
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") != null, "the download");
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") == null, "the download's end");
			Click("btn_book_list");
			RunUntilScene("ChapterList");
			if (kind != "voca") Click("TP406_TabButton_" + kind);
			RunUntil(() => Find(chapterCode + "/TP406_ChapterMain/chaptermain") != null, "the chapter " + chapterCode);
			Click(chapterCode + "/TP406_ChapterMain/chaptermain");
			RunUntilScene(scene);
		}

		/// <summary>Types on the keyboard, a character a frame.</summary>
		protected static void Type(string text)
		{
			foreach (char c in text)
			{
				Input.Type(c.ToString());
				Engine.Step();
			}
		}

		/// <summary>The fields of each request of that job the server received, in order.</summary>
		protected static Hashtable[] Sent(string job)
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Where(r => r.Key == job).Select(r => r.Value).ToArray();
		}

		/// <summary>What the microphone hears from now on: a WAV of a loud tone (speech) or of silence.</summary>
		protected void Microphone(bool speaking)
		{
			string file = Path.Combine(DataDir, speaking ? "speech.wav" : "silence.wav");
			Directory.CreateDirectory(DataDir);
			using (var w = new BinaryWriter(File.Create(file)))
			{
				int n = 44100 * 3;
				w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(n * 2);
				for (int i = 0; i < n; i++) w.Write(speaking ? (short)(Math.Sin(i * 0.06) * 12000) : (short)0);
			}
			Environment.SetEnvironmentVariable("PLAYER_MICROPHONE_WAV", file);
		}

		public override void Dispose()
		{
			Environment.SetEnvironmentVariable("PLAYER_MICROPHONE_WAV", null);
			base.Dispose();
		}
	}
}
