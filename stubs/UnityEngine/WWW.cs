// Stand-in for Unity's WWW and WWWForm: HTTP only through the proxy that HTTP_PROXY names (the local game-server stand-in); without it every request fails "offline", as a phone with no connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : IDisposable
	{
		static HttpClient s_Client;
		static string s_ClientProxy;
		/// <summary>
		/// Requests give up after 30 seconds here; Unity's WWW has no timeout of its own.
		/// </summary>
		const int TimeoutMs = 30000;

		readonly string m_Url;
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }

		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			HttpClient client = Client();
			if (client == null)
			{
				m_Error = "offline";
				m_Task = Task.CompletedTask;
				return;
			}
			m_Task = Task.Run(() => Send(client, postData));
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			if (string.IsNullOrEmpty(proxy)) return null;
			if (s_Client == null || s_ClientProxy != proxy)
			{
				HttpClientHandler handler = new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true };
				s_Client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(TimeoutMs) };
				s_ClientProxy = proxy;
			}
			return s_Client;
		}

		void Send(HttpClient client, byte[] postData)
		{
			try
			{
				// The stand-in server behind the proxy speaks plain HTTP, whatever the scheme the game names.
				string url = m_Url.StartsWith("https://") ? "http://" + m_Url.Substring(8) : m_Url;
				HttpResponseMessage response;
				if (postData == null) response = client.GetAsync(url).GetAwaiter().GetResult();
				else
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					response = client.PostAsync(url, content).GetAwaiter().GetResult();
				}
				m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string url { get { return m_Url; } }

		// waits (in real time, bounded) so that runs on simulated time repeat frame by frame
		public bool isDone { get { return m_Task.Wait(TimeoutMs + 1000); } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && isDone) m_Texture = Texture2D.FromBytes(m_Bytes, m_Url);
				return m_Texture;
			}
		}

		/// <summary>
		/// Does nothing here, so a request still running goes on to finish; Unity's Dispose aborts
		/// the request and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
