// Stand-in for the game's web servers (score server, version files, analytics, licence server), not the real ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

static class GameServer
{
	const string SecretKey = "YOUR_SECRET_KEY";
	static readonly object Sync = new object();
	static readonly List<KeyValuePair<string, int>> Scores = new List<KeyValuePair<string, int>>();
	static HashSet<string> users;
	static string dataDir;

	static void Main(string[] args)
	{
		int port = 8765;
		dataDir = AppContext.BaseDirectory;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--data") dataDir = args[++i];
		}
		foreach (string line in File.ReadAllLines(Path.Combine(dataDir, "scores.txt")))
		{
			string l = line.Trim();
			int sp = l.LastIndexOf(' ');
			if (sp > 0 && int.TryParse(l.Substring(sp + 1), out int s)) Scores.Add(new KeyValuePair<string, int>(l.Substring(0, sp).Trim(), s));
		}
		users = new HashSet<string>(File.ReadAllLines(Path.Combine(dataDir, "users.txt")).Select(u => u.Trim()).Where(u => u.Length > 0));
		var listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		Log("GameServer listening on port " + port);
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			Task.Run(() => Handle(ctx));
		}
	}

	static void Log(string line)
	{
		lock (Sync) { Console.Out.WriteLine(line); Console.Out.Flush(); }
	}

	static List<KeyValuePair<string, string>> ParseForm(string s)
	{
		var list = new List<KeyValuePair<string, string>>();
		foreach (string part in (s ?? "").TrimStart('?').Split('&'))
		{
			if (part.Length == 0) continue;
			int eq = part.IndexOf('=');
			string k = eq < 0 ? part : part.Substring(0, eq), v = eq < 0 ? "" : part.Substring(eq + 1);
			list.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
		}
		return list;
	}

	static string Get(List<KeyValuePair<string, string>> form, string key)
	{
		foreach (var kv in form) if (kv.Key == key) return kv.Value;
		return null;
	}

	static string Md5Hex(string s)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}

	static bool HashOk(string name, string score, string hash)
	{
		return name != null && score != null && hash != null && int.TryParse(score, out _) && Md5Hex(name + score + SecretKey) == hash.ToLowerInvariant();
	}

	static void Handle(HttpListenerContext ctx)
	{
		int status = 200;
		byte[] body;
		try
		{
			HttpListenerRequest req = ctx.Request;
			string path = req.Url.AbsolutePath;
			var query = ParseForm(req.Url.Query);
			var form = new List<KeyValuePair<string, string>>();
			if (req.HasEntityBody) using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) form = ParseForm(r.ReadToEnd());
			string text = "";
			switch (path)
			{
				case "/Blast/display.php":
					var sb = new StringBuilder();
					lock (Sync)
					{
						int rank = 1;
						foreach (var kv in Scores.OrderByDescending(kv => kv.Value).Take(100)) sb.Append(rank++).Append(' ').Append(kv.Key).Append(' ').Append(kv.Value).Append('\n');
					}
					text = sb.ToString();
					break;
				case "/Blast/addscore.php":
				{
					string name = Get(query, "name"), score = Get(query, "score");
					if (HashOk(name, score, Get(query, "hash")))
					{
						lock (Sync) Scores.Add(new KeyValuePair<string, int>(name, int.Parse(score)));
						Log("addscore " + name + " " + score + " ok");
						text = "OK";
					}
					else
					{
						Log("addscore " + name + " " + score + " refused");
						status = 403; text = "Refused";
					}
					break;
				}
				case "/Blast/addwinner.php":
				{
					string email = Get(query, "email"), name = Get(query, "name"), score = Get(query, "score");
					if (HashOk(name, score, Get(query, "hash")))
					{
						Log("addwinner " + email + " " + name + " " + score);
						text = "OK";
					}
					else { status = 403; text = "Refused"; }
					break;
				}
				case "/forum/validuser.php":
					text = users.Contains(Get(form, "forum_user") ?? "") ? "EXISTS" : "CLEAR";
					break;
				case "/Blast/downloads/version.txt":
				case "/Blast/downloads/mayorversion.txt":
					body = File.ReadAllBytes(Path.Combine(dataDir, Path.GetFileName(path)));
					Send(ctx, 200, body);
					return;
				case "/Blast/analytics.php":
					Log("analytics " + string.Join(" ", form.Select(kv => kv.Key + "=" + kv.Value)));
					text = "OK";
					break;
				case "/Blast/subscription.php":
				case "/Blast/payperplay.php":
				case "/Blast/payperplaycharge.php":
				case "/Blast/machine.php":
					break;
				default:
					status = 404; text = "Not found";
					break;
			}
			body = Encoding.UTF8.GetBytes(text);
		}
		catch (Exception e)
		{
			Log("error " + e.Message);
			status = 500; body = Encoding.UTF8.GetBytes("Error");
		}
		Send(ctx, status, body);
	}

	static void Send(HttpListenerContext ctx, int status, byte[] body)
	{
		try
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
		catch (Exception) { }
	}
}
