using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Sends one Measurement Protocol appview hit per call; the response is never read.
/// </summary>
public class GoogleAnalytics {

    public static void LogScreen(string title)
    {
        /// <summary>
        /// Url Parameters
        /// 
        /// v              : Protocol Version ( Must be set 1 )
        /// _v             : Required For Android device If this is not supplied, the measurement will not be processed. ( java client library version ) 
        /// ul             : User Language 
        /// qt			   : Queue Time qt =  "Time Delta when a message was created in milliseconds. 
        /// 
        /// tid			   : The GA property associated with this message i.e. UA-XXXXX-YY. 
        /// 
        /// z              : Cache Buster ( 0 ~ 2147483647 Maximum random number ) 
        /// 
        /// Device
        /// 
        /// an             : Application Name 
        /// aid            : Application Identifier
        /// av             : Application Version 
        /// cid            : Device Identifier ( SYSID )
        /// sr			   : Screen Scale ( WidthxHeight)
        /// 
        /// Page
        /// 
        /// cd             : Page Title
        /// 
        /// Other
        /// 
        /// _u             : NOT USED
        /// a              : NOT USED
        /// 
        /// </summary>

        string tid = "UA-00000000-0";
        string aid = "com.example.englider2";
        string appName = "Englider2";
        string appVer = "1.6.0";
		string resolution = Screen.width + "x" + Screen.height;
		string uid = SystemInfo.deviceUniqueIdentifier;
        string browser = PlayerPrefs.GetString("Language");

        string deviceOS = String.Empty;
        string deviceOSVer = String.Empty;
		string sulang = String.Empty;
		
		Hashtable headers = new Hashtable();

		// The title is escaped here; app name and device id are escaped inline, while resolution
		// and the other values go in raw.
		title = WWW.EscapeURL(title);

		// Any language other than English or Thai, including an unset preference, is reported as
		// ko-kr.
		if(browser.Equals("English")){
			sulang = "en-us";
		}else if(browser.Equals("Thai")){
			sulang = "th-th";
		}else {
			sulang = "ko-kr";
		}
		

		
		// The query string is built before the platform branch, so device OS details reach the hit
		// only through the User-Agent header.
		string url = "http://www.google-analytics.com/collect?v=1&ul="+sulang +"&t=appview&sr="+resolution+"&an="+WWW.EscapeURL(appName)+"&a=448166238&tid="+tid+"&aid="+aid+"&cid="+WWW.EscapeURL(uid)+"&_u=.sB&av="+appVer+"&_v=ma1b3&cd="+title+"&qt=2500&z=185";
		
		if (Application.platform == RuntimePlatform.Android)
		{
			
			deviceOS = "Linux";
			deviceOSVer = SystemInfo.operatingSystem;
			
			// Keeps the text before the first slash and shortens the prefix, e.g. "Android OS 4.4
			// / API-19" becomes "Android 4.4".
			if (deviceOSVer.IndexOf("/") > -1)
			{
				deviceOSVer = deviceOSVer.Substring(0,deviceOSVer.IndexOf("/"));
			}
			
			
			
			if (deviceOSVer.StartsWith("Android OS"))
			{
				//약간 제한적
				deviceOSVer = deviceOSVer.Replace("Android OS", "Android");
			}
			
			deviceOSVer = deviceOSVer.Trim();
			
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			deviceOS = "Windows";
			deviceOSVer = SystemInfo.operatingSystem;
		}
		
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			// Other iOS models leave deviceOS empty.
			if (SystemInfo.deviceModel.StartsWith("iPhone"))
			{
				deviceOS = "iPhone";
			}
			else if (SystemInfo.deviceModel.StartsWith("iPad"))
			{
				deviceOS = "iPad";
			}
			else if (SystemInfo.deviceModel.StartsWith("iPod"))
			{
				deviceOS = "iPod";
			}
			
			
			deviceOSVer = "CPU " + SystemInfo.operatingSystem + " like Mac OS X";
		}
		
		else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			
		{
			
			//Macintosh; Intel Mac OS X 10_8_4
			deviceOS = "Macintosh";
			deviceOSVer = "Intel " + SystemInfo.operatingSystem;
		}
		
		
		
		
		// Safari-style user agent; platforms not matched above send empty OS fields.
		string phonetype = String.Format("Mozilla/5.0 ({0}; U; {1}; " + sulang +") AppleWebKit/533.17.9 (KHTML, like Gecko) Version/5.0.2 Mobile/8J2 Safari/6533.18.5", deviceOS, deviceOSVer);
		
		headers.Add("User-Agent", phonetype);
		
		WWW hit = new WWW(url, null , headers);
	}
	
}
