// Stand-in for Unity's WWW, WWWForm and Networking.UnityWebRequest (UnityEngine): real HTTP through HttpClient on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	// One request on a background task; file:// URLs and plain paths are read from disk.
	internal class WebFetch
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		volatile bool done;
		public byte[] data = new byte[0];
		public string error;
		public bool networkError;
		public long code;
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly CancellationTokenSource cancel = new CancellationTokenSource();

		readonly Task task;

		// Frames run faster than the clock: a poll waits for the answer (up to 30 s), so a request
		// answers within the frame that first asks, whatever the machine's speed.
		public bool isDone
		{
			get
			{
				if (!done) task.Wait(TimeSpan.FromSeconds(30));
				return done;
			}
		}

		public WebFetch(string url, string method, byte[] body, Dictionary<string, string> requestHeaders, int timeoutSeconds)
		{
			if (timeoutSeconds > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
			task = Task.Run(() => Run(url, method, body, requestHeaders));
		}

		public void Abort()
		{
			cancel.Cancel();
		}

		async Task Run(string url, string method, byte[] body, Dictionary<string, string> requestHeaders)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(url))
				{
					string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
					if (File.Exists(path))
					{
						data = File.ReadAllBytes(path);
						code = 200;
					}
					else
					{
						error = "Cannot open file " + path;
						networkError = true;
					}
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
				{
					if (body != null) req.Content = new ByteArrayContent(body);
					if (requestHeaders != null)
					{
						foreach (KeyValuePair<string, string> h in requestHeaders)
						{
							if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
							{
								if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else
							{
								req.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
					}
					using (HttpResponseMessage res = await client.SendAsync(req, cancel.Token))
					{
						code = (long)res.StatusCode;
						headers["STATUS"] = "HTTP/" + res.Version + " " + code + " " + res.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						data = await res.Content.ReadAsByteArrayAsync(cancel.Token);
						if (code >= 400) error = code + " " + res.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException)
			{
				error = "Request timeout";
				networkError = true;
			}
			catch (HttpRequestException e)
			{
				error = "Cannot connect to destination host" + (e.Message != null ? " (" + e.Message + ")" : "");
				networkError = true;
			}
			catch (Exception e)
			{
				error = e.Message;
				networkError = true;
			}
			finally
			{
				done = true;
			}
		}

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebFetch fetch;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public string url { get; private set; }

		public WWW(string url)
			: this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form)
			: this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData)
			: this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			fetch = new WebFetch(url, postData != null ? "POST" : "GET", postData, headers, 0);
		}

		public override bool keepWaiting { get { return !fetch.isDone; } }
		public bool isDone { get { return fetch.isDone; } }
		/// <summary>
		/// Only 0 or 1 here, since the wait in isDone finishes the request; Unity's WWW reports
		/// fractional progress while it downloads.
		/// </summary>
		public float progress { get { return fetch.isDone ? 1f : 0f; } }
		public string error { get { return fetch.isDone ? fetch.error : null; } }
		public byte[] bytes { get { return fetch.isDone ? fetch.data : new byte[0]; } }
		public string text { get { return fetch.isDone ? fetch.text : ""; } }
		public Dictionary<string, string> responseHeaders { get { return fetch.isDone ? fetch.headers : new Dictionary<string, string>(); } }

		// A blank 2x2 texture, or one of the image's size when the bytes are a PNG or JPEG.
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) };
					m_Texture.LoadImage(bytes);
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && fetch.isDone && fetch.error == null) m_Bundle = AssetBundle.FromBytes(AssetBundle.NameOf(url), fetch.data);
				return m_Bundle;
			}
		}

		public static string EscapeURL(string s)
		{
			// Uri.EscapeDataString turns a space into %20, unlike Unity's EscapeURL, which gives a
			// plus sign.
			return Uri.EscapeDataString(s ?? "");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s ?? "");
		}

		public void Dispose()
		{
			if (!fetch.isDone) fetch.Abort();
		}
	}

	// Form fields sent url-encoded, as WWWForm does when no binary data is added.
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal WebFetch fetch;

		public bool isDone { get { return fetch != null && fetch.isDone; } }
		public byte[] data { get { return isDone ? fetch.data : null; } }
		public string text { get { return isDone ? fetch.text : ""; } }

		/// <summary>
		/// Empty here; Unity's handler frees its native buffer when disposed.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] payload;

		public byte[] data { get { return payload; } }
		public string contentType { get; set; }

		public void Dispose()
		{
		}
	}

	public class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			payload = data;
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }

		public override bool isDone { get { return webRequest.isDone; } }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress,
			Success,
			ConnectionError,
			ProtocolError,
			DataProcessingError
		}

		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
		WebFetch fetch;

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		/// <summary>
		/// Stored but never read: this stub ignores chunked transfer, unlike Unity, where the flag
		/// decides whether the request body is sent chunked.
		/// </summary>
		public bool chunkedTransfer { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }

		public UnityWebRequest()
			: this(null, kHttpVerbGET)
		{
		}

		public UnityWebRequest(string url)
			: this(url, kHttpVerbGET)
		{
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
			: this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = formData.headers["Content-Type"];
			return r;
		}

		public void SetRequestHeader(string name, string value)
		{
			// No check that the request was already sent: Unity then throws
			// InvalidOperationException, while this stub stores the header, which takes effect
			// only if SendWebRequest runs again.
			requestHeaders[name] = value;
		}

		public string GetRequestHeader(string name)
		{
			string v;
			return requestHeaders.TryGetValue(name, out v) ? v : null;
		}

		public string GetResponseHeader(string name)
		{
			string v;
			return fetch != null && fetch.isDone && fetch.headers.TryGetValue(name, out v) ? v : null;
		}

		public Dictionary<string, string> GetResponseHeaders()
		{
			return fetch != null && fetch.isDone ? new Dictionary<string, string>(fetch.headers) : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			Dictionary<string, string> headers = new Dictionary<string, string>(requestHeaders);
			byte[] body = uploadHandler != null ? uploadHandler.data : null;
			if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
			// A second SendWebRequest starts a new fetch that replaces the first one here; Unity
			// throws InvalidOperationException when a request is sent twice.
			fetch = new WebFetch(url, method, body, headers, timeout);
			if (downloadHandler != null) downloadHandler.fetch = fetch;
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public bool isDone { get { return fetch != null && fetch.isDone; } }
		public bool isNetworkError { get { return isDone && fetch.networkError; } }
		public bool isHttpError { get { return isDone && !fetch.networkError && fetch.code >= 400; } }
		public long responseCode { get { return isDone ? fetch.code : 0; } }
		public float downloadProgress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public ulong downloadedBytes { get { return isDone ? (ulong)fetch.data.Length : 0; } }

		public string error
		{
			get
			{
				if (!isDone || fetch.error == null) return null;
				return fetch.networkError ? fetch.error : "HTTP/1.1 " + fetch.error;
			}
		}

		public Result result
		{
			// DataProcessingError is never returned here; Unity gives it when the download handler
			// fails to process the received data.
			get { return !isDone ? Result.InProgress : isNetworkError ? Result.ConnectionError : isHttpError ? Result.ProtocolError : Result.Success; }
		}

		public void Abort()
		{
			if (fetch != null) fetch.Abort();
		}

		public void Dispose()
		{
			Abort();
		}
	}
}
