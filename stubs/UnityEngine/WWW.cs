// Stand-in for the Unity engine (not Unity itself): WWW and WWWForm doing real HTTP GET and POST.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string fileName, string mimeType)> m_Files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		/// <summary>url-encoded when it has only text fields, multipart when it carries binary data (as in Unity).</summary>
		internal HttpContent ToContent()
		{
			if (m_Files.Count == 0)
				return new FormUrlEncodedContent(m_Fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in m_Fields)
				content.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			foreach ((string name, byte[] data, string fileName, string mimeType) in m_Files)
			{
				ByteArrayContent b = new ByteArrayContent(data ?? new byte[0]);
				b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
				content.Add(b, name, fileName);
			}
			return content;
		}
	}

	/// <summary>A GET (url only) or POST (byte[] body or form) sent at once; a coroutine may yield it until isDone.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		volatile bool m_Done;

		public WWW(string url) : this(url, (HttpContent)null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.ToContent(), null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, Body(postData), headers) { }

		static HttpContent Body(byte[] postData)
		{
			ByteArrayContent c = new ByteArrayContent(postData ?? new byte[0]);
			c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			return c;
		}

		WWW(string url, HttpContent body, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage req;
			try
			{
				req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = body };
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && body != null)
						{
							body.Headers.Remove(h.Key);
							body.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				m_Done = true;
				m_Task = Task.CompletedTask;
				return;
			}
			m_Task = Send(req);
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					m_ResponseHeaders = headers;
					if (!resp.IsSuccessStatusCode)
						m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				req.Dispose();
				m_Done = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }

		void Wait()
		{
			if (!m_Done)
				m_Task.Wait();
		}

		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes); } }
		public Dictionary<string, string> responseHeaders { get { Wait(); return m_ResponseHeaders; } }

		public void Dispose() { }
	}
}
