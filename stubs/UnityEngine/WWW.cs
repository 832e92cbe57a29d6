// Stand-in for the Unity engine (not Unity itself): WWW and WWWForm doing real HTTP GET and POST.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Sent as multipart/form-data, one file part per binary field.</summary>
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_Files = new List<KeyValuePair<string, byte[]>>();

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			m_Files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
		}

		internal HttpContent ToContent()
		{
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, byte[]> f in m_Files)
			{
				ByteArrayContent part = new ByteArrayContent(f.Value);
				part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
				content.Add(part, f.Key, f.Key + ".dat");
			}
			return content;
		}
	}

	/// <summary>A GET (url only) or POST (byte[] body or form) sent at once; a coroutine may yield it until isDone.
	/// A failed request, or a reply other than 2xx ("502 Bad Gateway"), sets error.</summary>
	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		volatile bool m_Done;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form.ToContent()) { }
		public WWW(string url, byte[] postData) : this(url, Body(postData)) { }

		static HttpContent Body(byte[] postData)
		{
			ByteArrayContent c = new ByteArrayContent(postData ?? new byte[0]);
			c.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			return c;
		}

		WWW(string url, HttpContent body)
		{
			HttpRequestMessage req;
			try
			{
				req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = body };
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

		public bool isDone { get { return m_Done; } }

		/// <summary>Null while the request runs and after a success.</summary>
		public string error { get { return m_Done ? m_Error : null; } }

		/// <summary>The body; waits for the request if it still runs.</summary>
		public byte[] bytes
		{
			get
			{
				if (!m_Done)
					m_Task.Wait();
				return m_Bytes;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}
}
