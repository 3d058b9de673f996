using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads content into Consts.contentsRootPath: each product's files into a folder named after the
/// product (fetched again when its version changes), and the PC setup file, which is then opened.
/// </summary>
public static class ContentsHelper
{
	public static event EventHandler<ContentsHelperEventArgs> OnDownloadFinished;
	public static event EventHandler<ContentsHelperEventArgs> OnError;
	/// <summary>The share of the current download's files done, from 0 to 1.</summary>
	public static float Progress;

	class Runner : MonoBehaviour { }
	static Runner runner;

	static Runner Host()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("ContentsHelper");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		return runner;
	}

	public static void DownloadProducts(List<Hashtable> products)
	{
		Host().StartCoroutine(Products(products));
	}

	public static void DoSetupDownload(ContentDownloadInfo info)
	{
		Host().StartCoroutine(Setup(info));
	}

	static IEnumerator Products(List<Hashtable> products)
	{
		int total = 0, done = 0;
		foreach (Hashtable product in products)
			total += ((List<string>)product["product_contents"]).Count;
		Progress = 0f;
		foreach (Hashtable product in products)
		{
			string folder = Path.Combine(Consts.contentsRootPath, product["product_id"].ToString());
			string versionFile = Path.Combine(folder, "version");
			string version = product["product_version"].ToString();
			bool current = File.Exists(versionFile) && File.ReadAllText(versionFile) == version;
			Directory.CreateDirectory(folder);
			foreach (string url in (List<string>)product["product_contents"])
			{
				string file = Path.Combine(folder, Path.GetFileName(new Uri(url).AbsolutePath));
				Progress = (float)done++ / total;
				if (current && File.Exists(file))
					continue;
				WWW www = new WWW(url);
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					Raise(OnError);
					yield break;
				}
				File.WriteAllBytes(file, www.bytes);
			}
			File.WriteAllText(versionFile, version);
		}
		Progress = 1f;
		Raise(OnDownloadFinished);
	}

	static IEnumerator Setup(ContentDownloadInfo info)
	{
		WWW www = new WWW(info.Url);
		while (!www.isDone)
		{
			LoadingManager.UpdateProgressbar(www.progress);
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Raise(OnError);
			yield break;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(info.DownloadTemp));
		File.WriteAllBytes(info.DownloadTemp, www.bytes);
		File.Delete(info.DownloadFile);
		File.Move(info.DownloadTemp, info.DownloadFile);
		LoadingManager.UpdateProgressbar(1f);
		Raise(OnDownloadFinished);
		// The setup replaces the program, so the program ends once the setup is opened.
		Application.OpenURL(info.DownloadFile);
		Application.Quit();
	}

	static void Raise(EventHandler<ContentsHelperEventArgs> handler)
	{
		if (handler != null)
			handler(null, new ContentsHelperEventArgs());
	}
}

public class ContentsHelperEventArgs : EventArgs
{
}

/// <summary>Where the PC setup file comes from and where it goes.</summary>
public class ContentDownloadInfo
{
	public string Url;
	public bool ForceUpdateState;
	public string GoodsCode;
	public string PcFileName;
	public string DownloadFile;
	public string DownloadTemp;
	public string ContentPath;
}
