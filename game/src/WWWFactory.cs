using System;
using System.Collections;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Builds the job server requests: _url + job id, the fields sent as one JSON body with the session
/// token from PlayerPrefs added. isResult resends a failed request into retry.WWW while retries are left.
/// </summary>
public static class WWWFactory
{
	public static string _url = Consts.server_base_url;

	public static WWW create(string jobId)
	{
		return create(jobId, new Hashtable());
	}

	public static WWW create(string jobId, Hashtable args)
	{
		Hashtable body = args == null ? new Hashtable() : (Hashtable)args.Clone();
		if (!body.ContainsKey("secure_token"))
			body["secure_token"] = SecureToken();
		Hashtable headers = new Hashtable();
		headers.Add("Content-Type", "application/json; charset=utf-8");
		return new WWW(_url + jobId, Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body)), headers);
	}

	public static WWW create(string jobId, WWWForm form)
	{
		form.AddField("secure_token", SecureToken());
		return new WWW(_url + jobId, form);
	}

	/// <summary>Recordings go up as a multipart form, like any other form.</summary>
	public static WWW createRecord(string jobId, WWWForm form)
	{
		return create(jobId, form);
	}

	public static IEnumerator isResult(WWWRetry retry)
	{
		yield return retry.WWW;
		while (!string.IsNullOrEmpty(retry.WWW.error) && retry.RetryCount > 0)
		{
			retry.RetryCount--;
			retry.WWW = retry.WWWFormData != null ? create(retry.JobId, retry.WWWFormData) : create(retry.JobId, retry.HashData);
			yield return retry.WWW;
		}
	}

	public static IEnumerator isCreateRecordResult(WWWRetry retry)
	{
		yield return retry.WWW;
		while (!string.IsNullOrEmpty(retry.WWW.error) && retry.RetryCount > 0)
		{
			retry.RetryCount--;
			retry.WWW = createRecord(retry.JobId, retry.WWWFormData);
			yield return retry.WWW;
		}
	}

	/// <summary>
	/// The language that texts kept per language (the login's sns_message) are read in: the one the
	/// player chose for the game, whose names are SystemLanguage names, else the system's.
	/// </summary>
	public static SystemLanguage retSystemLanguage()
	{
		string chosen = PlayerPrefs.GetString("Language");
		if (Enum.IsDefined(typeof(SystemLanguage), chosen))
			return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), chosen);
		return Application.systemLanguage;
	}

	/// <summary>A guest keeps its session token under its own key.</summary>
	static string SecureToken()
	{
		string token = PlayerPrefs.GetString("SECURE_TOKEN");
		return string.IsNullOrEmpty(token) ? PlayerPrefs.GetString("GUEST_SECURE_TOKEN") : token;
	}
}
