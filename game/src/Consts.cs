using System.IO;
using UnityEngine;

/// <summary>Server addresses (rebuilt from domain_url when the language changes) and the local contents folder.</summary>
public static class Consts
{
	public static string domain_url = "https://www.learning-service.example";
	public static string server_base_url = domain_url + "/tp/interface/";
	public static string server_root = domain_url + "/tp";
	public static string contentsRootPath = Path.Combine(Application.persistentDataPath, "contents") + Path.DirectorySeparatorChar;
}
