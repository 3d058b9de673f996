// Stand-in for Unity's WWW and WWWForm: real HTTP to this machine only (loopback or a host the host map sends here), and file:// reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<(string name, string value, byte[] data, string file, string type)> fields = new List<(string, string, byte[], string, string)>();
		public void AddField(string fieldName, string value) { fields.Add((fieldName, value ?? string.Empty, null, null, null)); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { fields.Add((fieldName, null, contents, fileName, mimeType)); }
	}

	public sealed class WWW : IDisposable
	{
		/// <summary>Host names sent to this machine: "www.example.com" → "127.0.0.1:5000". Read from the setting PLAYER_HOST_MAP ("host=addr,host=addr") and set by the host program.</summary>
		public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> inFlight = new List<WWW>();

		static WWW()
		{
			string map = Environment.GetEnvironmentVariable("PLAYER_HOST_MAP");
			if (!string.IsNullOrEmpty(map))
				foreach (string pair in map.Split(',', ';').Where(p => p.Contains("=")))
					HostMap[pair.Split('=')[0].Trim()] = pair.Split('=')[1].Trim();
		}

		Task task;
		volatile bool done;
		byte[] data = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 in this stub, whereas Unity reports fractions while a
		/// download runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; t.LoadImage(data); return t; } }
		public AudioClip GetAudioClip(bool threeD) { return Assets.Clip(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), data); }
		public MovieTexture movie { get { return new MovieTexture { name = Path.GetFileNameWithoutExtension(url) }; } }
		/// <summary>
		/// The body is empty: the request goes on and stays in inFlight until it ends, unlike
		/// Unity's Dispose, which aborts the download.
		/// </summary>
		public void Dispose() { }

		public WWW(string url) : this(url, (HttpContent)null, null) { }
		public WWW(string url, WWWForm form) : this(url, Multipart(form), null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData == null ? null : new ByteArrayContent(postData), (IDictionary)headers) { }

		WWW(string url, HttpContent body, IDictionary headers)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Fail("Malformed URL: " + url); return; }
			if (uri.IsFile) { ReadFile(uri.LocalPath); return; }
			string target = Route(uri);
			// A host that is neither loopback nor in HostMap ends here with an error and no
			// network traffic, where Unity would contact the real host.
			if (target == null) { Fail("Could not resolve host: " + uri.Host); return; }
			var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, target) { Content = body };
			if (headers != null)
				foreach (DictionaryEntry h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && body != null)
						body.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
			if (body != null && body.Headers.ContentType == null) body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			lock (inFlight) inFlight.Add(this);
			task = Send(request);
		}

		/// <summary>Loopback goes as it is; a mapped host goes to its address over plain http; anything else is not sent.</summary>
		static string Route(Uri uri)
		{
			string addr;
			if (uri.IsLoopback) return uri.AbsoluteUri;
			if (!HostMap.TryGetValue(uri.Host, out addr)) return null;
			return "http://" + addr + uri.PathAndQuery;
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally { done = true; lock (inFlight) inFlight.Remove(this); }
		}

		void ReadFile(string path)
		{
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
			done = true;
		}

		void Fail(string message) { error = message; done = true; }

		static HttpContent Multipart(WWWForm form)
		{
			var content = new MultipartFormDataContent();
			foreach (var f in form.fields)
			{
				if (f.data == null) { content.Add(new StringContent(f.value, Encoding.UTF8), f.name); continue; }
				var part = new ByteArrayContent(f.data);
				part.Headers.TryAddWithoutValidation("Content-Type", f.type);
				content.Add(part, f.name, f.file);
			}
			return content;
		}

		/// <summary>The network is instant in game time: a frame waits (in real time) for the requests that coroutines wait on.</summary>
		internal static void WaitForPending(IEnumerable<WWW> waiting)
		{
			foreach (WWW w in waiting.ToList()) if (w.task != null) w.task.Wait(TimeSpan.FromSeconds(30));
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? string.Empty).Replace("+", " ")); }
	}
}
