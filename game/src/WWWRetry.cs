using UnityEngine;
using System.Collections;

/// <summary>
/// Holds one request plus what is needed to resend it: the job id and either the hashtable or the
/// form, whichever the data is.
/// </summary>
public class WWWRetry {
	public WWW WWW;
	public string JobId;
	public Hashtable HashData;
	public WWWForm WWWFormData;
	public int RetryCount = 2;
	
	public WWWRetry(WWW www, string jobid, object data = null){
		this.WWW = www;
		this.JobId = jobid;
		this.HashData = data as Hashtable;
		this.WWWFormData = data as WWWForm;
	}
}
