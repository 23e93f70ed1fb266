// Stand-in for UnityEngine's WWW, WWWForm, PlayerPrefs and Resources: WWW goes over HttpClient (which honours
// http_proxy), PlayerPrefs are kept in a file, Resources.Load reads text assets. From the documented API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
	}

	public class WWW
	{
		static HttpClient client;
		static string clientProxy;
		readonly System.Threading.Tasks.Task request;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			request = Fetch(url, form);
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (client == null || proxy != clientProxy)
			{
				HttpClientHandler handler = new HttpClientHandler();
				if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new System.Net.WebProxy(proxy);
				client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				clientProxy = proxy;
			}
			return client;
		}

		async System.Threading.Tasks.Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await Client().GetAsync(url)
					: await Client().PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; text = ""; }
		}

		internal void Wait() { request.Wait(); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "Blast", "playerprefs.txt");

		// Where the preferences are kept; setting it reads them from there.
		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			return values;
		}

		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values().TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values()[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values()) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			File.WriteAllLines(file, lines, new UTF8Encoding(false));
		}
	}

	public static class Resources
	{
		// The game's Resources folder, copied beside the program.
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Finds only a file named path plus .txt under root and returns it as a TextAsset, or null
		/// when there is none; Unity's Resources.Load finds any asset type at that path.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(root, path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file, Encoding.UTF8) };
		}
	}
}
