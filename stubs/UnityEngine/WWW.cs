// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle (Unity 4): file:// read in the constructor; HTTP waited for
// there for up to a second of real time, after which the request goes on while the frames run (see Pace).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		// a server that answers within this much real time is done at once; a slower one is waited for by the frames
		const int AnswerWait = 1000;
		static List<WWW> s_Pending = new List<WWW>();

		System.Threading.Tasks.Task m_Task;

		string m_Url;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public WWW(string url) { Fetch(url, null, null); }
		public WWW(string url, WWWForm form) { Fetch(url, form.data, form.ContentType); }
		public WWW(string url, byte[] postData) { Fetch(url, postData, "application/x-www-form-urlencoded"); }

		void Fetch(string url, byte[] post, string contentType)
		{
			m_Url = url;
			Uri uri;
			string lower = url == null ? "" : url.ToLowerInvariant();
			bool known = lower.StartsWith("file://") || lower.StartsWith("http://") || lower.StartsWith("https://");
			if (!known || !Uri.TryCreate(url, UriKind.Absolute, out uri)) { m_Error = "<url> malformed"; return; }
			if (uri.IsFile)
			{
				try { m_Bytes = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception) { m_Error = "Couldn't open file " + uri.LocalPath; }
				return;
			}
			if (uri.Scheme != "http" && uri.Scheme != "https") { m_Error = "<url> malformed"; return; }
			if (!Application.Online && !uri.IsLoopback) { m_Error = "Could not resolve host: " + uri.Host; return; }
			m_Task = System.Threading.Tasks.Task.Run(() => Send(uri, post, contentType));
			if (!m_Task.Wait(AnswerWait)) s_Pending.Add(this);
		}

		void Send(Uri uri, byte[] post, string contentType)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (post != null)
				{
					req.Content = new ByteArrayContent(post);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage resp = s_Client.Send(req))
				{
					m_Bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = TaskCanceledExceptionLike(e) ? "Request timeout" : e.GetBaseException().Message;
			}
		}

		static bool TaskCanceledExceptionLike(Exception e) { return e is System.Threading.Tasks.TaskCanceledException || e is OperationCanceledException; }

		public string url { get { return m_Url; } }
		// While a request is waited for, the game runs no faster than real time: a frame lasts at least its step.
		internal static void Pace(double step)
		{
			if (s_Pending.Count == 0) return;
			System.Threading.Tasks.Task.WaitAny(s_Pending.ConvertAll(w => w.m_Task).ToArray(), (int)(step * 1000));
			s_Pending.RemoveAll(w => w.m_Task.IsCompleted);
		}

		internal static void Forget() { s_Pending.Clear(); }

		void Wait() { if (m_Task != null) m_Task.Wait(); }

		public bool isDone { get { return m_Task == null || m_Task.IsCompleted; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(bytes); }
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && error == null && m_Bytes.Length > 0)
				{
					m_Bundle = new AssetBundle(Encoding.UTF8.GetString(m_Bytes).Trim());
					Engine.Print("bundle " + m_Url + ": " + m_Bundle.name);
				}
				return m_Bundle;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(bytes); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}

	public sealed class WWWForm
	{
		List<string> m_Names = new List<string>();
		List<string> m_Values = new List<string>();

		public void AddField(string fieldName, string value) { m_Names.Add(fieldName); m_Values.Add(value ?? ""); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		internal string ContentType { get { return "application/x-www-form-urlencoded"; } }

		public byte[] data
		{
			get
			{
				StringBuilder b = new StringBuilder();
				for (int i = 0; i < m_Names.Count; i++)
				{
					if (i > 0) b.Append('&');
					b.Append(WWW.EscapeURL(m_Names[i])).Append('=').Append(WWW.EscapeURL(m_Values[i]));
				}
				return Encoding.UTF8.GetBytes(b.ToString());
			}
		}

		public Hashtable headers { get { Hashtable h = new Hashtable(); h["Content-Type"] = ContentType; return h; } }
	}

	// a bundle file holds the resource path of a registered asset
	public sealed class AssetBundle : Object
	{
		Object m_Main;
		internal AssetBundle(string assetName)
		{
			name = assetName;
			Engine.s_Resources.TryGetValue(assetName, out m_Main);
		}

		public Object mainAsset { get { return m_Main; } }
		public Object Load(string name) { Object o; return Engine.s_Resources.TryGetValue(name, out o) ? o : null; }
		public void Unload(bool unloadAllLoadedObjects) { m_Main = null; m_Destroyed = true; Engine.s_AllObjects.Remove(this); }
	}
}
