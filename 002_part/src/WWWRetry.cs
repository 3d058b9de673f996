using UnityEngine;
using System.Collections;

/// <summary>
/// Holds one request plus what is needed to resend it: the job id and either the hashtable or the
/// form, depending on which constructor built it.
/// </summary>
public class WWWRetry {
	public WWW WWW;
	public string JobId;
	public Hashtable HashData;
	public WWWForm WWWFormData;
	public int RetryCount = 2;
	
	public WWWRetry(WWW www, string jobid, Hashtable hashdata){
		this.WWW = www;
		this.JobId = jobid;
		this.HashData = hashdata;
	}
	
	public WWWRetry(WWW www, string jobid, WWWForm wwwForm){
		this.WWW = www;
		this.JobId = jobid;
		this.WWWFormData = wwwForm;
	}
}
