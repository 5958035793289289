// Stand-in for Unity (UnityEngine): WWW does real HTTP (and file://) transfers on a background task;
// AssetBundle hands out blank placeholder assets, since no engine asset format exists here; a bundle
// file may list, one a line, the paths of the children its prefabs hold ("prefab/child/grandchild"),
// which the code finds by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_http = new HttpClient();
		private static readonly List<Task> s_pending = new List<Task>();
		private readonly Task m_task;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private AssetBundle m_bundle;
		private Texture2D m_texture;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_task = Task.Run(() => Transfer(url, postData));
			lock (s_pending) s_pending.Add(m_task);
		}

		// The transfers under way end before the next frame (EngineLoop.Frame), as they would in the
		// real time a device's frame takes; so an answer comes the same frame every run.
		internal static void FinishPending()
		{
			Task[] tasks;
			lock (s_pending)
			{
				tasks = s_pending.ToArray();
				s_pending.Clear();
			}
			Task.WaitAll(tasks, 30000);
		}

		private async Task Transfer(string address, byte[] postData)
		{
			try
			{
				// Unity reads file:///<path> also when the path itself starts with '/' (file:////...).
				if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(address.Substring(5)).TrimStart('/');
					m_bytes = File.ReadAllBytes(path.Length > 1 && path[1] == ':' ? path : "/" + path);
					return;
				}
				Uri uri = new Uri(address);
				HttpResponseMessage response;
				if (postData != null)
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await s_http.PostAsync(uri, content);
				}
				else response = await s_http.GetAsync(uri);
				m_bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Wait(); return m_error; } }
		public byte[] bytes { get { Wait(); return m_bytes; } }
		public string text { get { Wait(); return System.Text.Encoding.UTF8.GetString(m_bytes); } }

		public AssetBundle assetBundle
		{
			get
			{
				Wait();
				if (m_error == null && (object)m_bundle == null)
				{
					m_bundle = new AssetBundle();
					m_bundle.name = Path.GetFileNameWithoutExtension(url);
					m_bundle.m_layout = System.Text.Encoding.UTF8.GetString(m_bytes).Split('\n');
				}
				return m_bundle;
			}
		}

		public Texture2D texture
		{
			get
			{
				Wait();
				if ((object)m_texture == null)
				{
					m_texture = new Texture2D();
					m_texture.name = Path.GetFileNameWithoutExtension(url);
				}
				return m_texture;
			}
		}

		// Unity blocks on the results of an unfinished request.
		private void Wait() { m_task.Wait(); }

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();
		internal string[] m_layout = new string[0];

		internal AssetBundle() { }

		public Object LoadAsset(string name) { return LoadAsset(name, null); }
		public Object LoadAsset(string name, Type type)
		{
			Type kind = type == null || type == typeof(Object) ? Resources.KindOf(name) : type;
			string key = kind.FullName + ":" + name;
			Object o;
			if (m_assets.TryGetValue(key, out o) && o != null) return o;
			// a listing that names bare assets (lines without a '/') holds only the assets it names
			if (Array.Exists(m_layout, l => l.Trim().Length > 0 && l.IndexOf('/') < 0) && !Array.Exists(m_layout, l => l.Trim() == name || l.Trim().StartsWith(name + "/"))) return null;
			o = kind == typeof(TextAsset) ? new TextAsset() : Placeholders.Make(kind, name, null, EngineLoop.PlaceholderDepth);
			if ((object)o == null) return null;
			o.name = name;
			if (o is GameObject) AddChildren((GameObject)o);
			if (o is GameObject) Authored.AddHeld((GameObject)o, name);
			m_assets[key] = o;
			return o;
		}

		// Blank children along each listed path under the prefab.
		private void AddChildren(GameObject prefab)
		{
			foreach (string line in m_layout)
			{
				string[] parts = line.Trim().Split('/');
				if (parts.Length < 2 || parts[0] != prefab.name) continue;
				Transform parent = prefab.transform;
				for (int i = 1; i < parts.Length; i++)
				{
					Transform child = parent.Find(parts[i]);
					if (child == null)
					{
						GameObject go = new GameObject(parts[i], true);
						go.m_placeholder = true;
						go.transform.SetParent(parent, false);
						child = go.transform;
					}
					parent = child;
				}
			}
		}
		public Object Load(string name, Type type) { return LoadAsset(name, type); }

		// A blank bundle holds what was asked of it so far.
		public Object[] LoadAllAssets() { return new List<Object>(m_assets.Values).ToArray(); }
		public Object[] LoadAllAssets(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in m_assets.Values)
			{
				if (type.IsInstanceOfType(o)) list.Add(o);
			}
			return list.ToArray();
		}
		public Object[] LoadAll() { return LoadAllAssets(); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_assets.Values) EngineLoop.DestroyNow(o);
			}
			m_assets.Clear();
			m_destroyed = true;
		}
	}
}
