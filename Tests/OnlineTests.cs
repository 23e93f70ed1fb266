/*
 * Plays the online features against a local web server process: the global score list, posting
 * scores through the forum-user check and hash, the new-version download offer and analytics
 * events. Play points http_proxy at a local port the tests leave unserved, so requests fail until
 * a Server starts and points the proxy at itself. Disposing the Server stops the process and
 * deletes its data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class OnlineTests : Play
{
	// The web-server stand-in, started on a free local port; the game reaches it through http_proxy.
	sealed class Server : IDisposable
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();
		public readonly string data;

		public Server(string mayorversion = null)
		{
			// The build configuration is the name of the output folder's parent; the server's
			// files are taken from the matching folder.
			string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
			string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/GameServer/bin", config, "net10.0"));
			// Each server gets its own temporary copy of the seed files, so runs cannot see each
			// other's changes.
			data = Directory.CreateTempSubdirectory("blast-server").FullName;
			foreach (string file in new[] { "scores.txt", "users.txt", "version.txt", "mayorversion.txt" })
				File.Copy(Path.Combine(bin, file), Path.Combine(data, file));
			if (mayorversion != null) File.WriteAllText(Path.Combine(data, "mayorversion.txt"), mayorversion);
			// Port 0 lets the system pick a free port; the listener is stopped so the server can
			// bind it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			process = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(bin, "GameServer.dll")}\" --port {port} --data \"{data}\"") { RedirectStandardOutput = true });
			// Output lines arrive on another thread, so the list is locked.
			process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
			process.BeginOutputReadLine();
			// Waits for the start-up line so requests after construction reach the server.
			Printed("listening");
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		}

		public void Printed(string text)
		{
			// Polls up to 100 times, 50 ms apart (about 5 s), and fails with everything printed so
			// far.
			for (int i = 0; i < 100; i++, System.Threading.Thread.Sleep(50))
				lock (lines) if (lines.Any(l => l.Contains(text))) return;
			lock (lines) Assert.Fail("the server did not print " + text + " but:\n" + string.Join("\n", lines));
		}

		/// <summary>
		/// Kills the process first so the data folder is no longer in use.
		/// </summary>
		public void Dispose() { process.Kill(); process.WaitForExit(); Directory.Delete(data, true); }
	}

	static GUIScores Scores() { return (GUIScores)UnityEngine.Object.FindObjectOfType(typeof(GUIScores)); }
	static bool Lists(string text) { return GUI.drawn.Any(r => r.kind == "Label" && r.text.Contains(text)); }

	[Fact]
	public void ScoresScreenListsTheServersScoresOrSaysItNeedsTheInternet()
	{
		Boot();
		Click("Scores");
		// Without a server, both fetching and posting show the need-internet messages.
		Click("Global");
		Assert.True(Shows(LanguageManager.GetText("ScoresInternetToGet")));
		GUISettingss.username = "tester";
		Scores().StartCoroutine(Scores().postScore(100));
		Wait(0.1f);
		Assert.True(Shows(LanguageManager.GetText("ScoresInternetToPost")));
		using (new Server())
		{
			// Going to Settings and back reloads Scores, which fetches again now the server runs.
			Click("Settings");
			Click("Scores");
			// Ranks are separated by blank lines and scores shown with thousands separators, as
			// 52,000.
			Assert.True(Lists("1\n\n2\n\n3"));
			Assert.True(Lists(" Ace Pilot\n"));
			Assert.True(Lists(" Nebula\n"));
			Assert.True(Lists("52,000"));
			Assert.False(Shows(LanguageManager.GetText("ScoresInternetToGet")));
		}
	}

	[Fact]
	public void PostingScoresGoesThroughTheForumCheckAndTheHash()
	{
		using (Server server = new Server())
		{
			Boot();
			GUISettingss.score = 60000;
			Click("Scores");
			// With a score of 60000 the Scores screen shows neither a name field nor a Post
			// button.
			Assert.DoesNotContain(GUI.drawn, r => r.kind == "TextField");
			Assert.False(Shows(LanguageManager.GetText("Post")));

			// A name missing from the forum users gets the register message.
			GUISettingss.username = "nobody";
			Scores().StartCoroutine(Scores().postScore(4000));
			Wait(0.1f);
			Assert.True(Shows(LanguageManager.GetText("ScoresRegister")));

			GUISettingss.username = "tester";
			Scores().StartCoroutine(Scores().postScore(45000));
			Wait(0.1f);
			// A known name passes the hash check; the list fetched 1.2 s later includes it.
			server.Printed("addscore tester 45000 ok");
			Assert.True(GUIScores.posted);
			Wait(1.2f);
			Assert.True(Lists("tester"));

			Scores().StartCoroutine(Scores().postWinner("win@example.com", "tester", 7000));
			server.Printed("addwinner win@example.com tester 7000");
		}
	}

	[Fact]
	public void ANewerVersionOnTheServerOffersTheDownload()
	{
		Application.platform = RuntimePlatform.WindowsPlayer;
		// A mayorversion of 12 on the server makes Intro offer a download; the click opens a URL
		// that depends on the platform.
		using (new Server("12"))
		{
			Engine.LoadScene("Intro");
			Wait(1.5f);
			Click("Download New Version");
			Assert.Contains("Open URL http://www.quabetix.example/Blast/downloads/Windows/Blast.zip", log);
			// Later the Settings screen offers the download too, opening another URL.
			Wait(2);
			Click("Settings");
			Click("Download New Version");
			Assert.Contains("Open URL http://www.studio.example/Blast/downloads/Windows/Blast.zip", log);
		}
	}

	[Fact]
	public void LoadingAScreenAndQuittingPostAnalytics()
	{
		// Saved Runs 4 makes this run 5; Load Scene goes out with session 0 and the quit with
		// session 1 and totalsessions 10.
		Saved(("Runs", 4), ("TotalSessions", 9));
		using (Server server = new Server())
		{
			Boot();
			server.Printed("event=Load Scene runs=5 session=0 totalsessions=9");
			Application.Quit();
			server.Printed("event=Quit Game runs=5 session=1 totalsessions=10");
		}
	}
}
