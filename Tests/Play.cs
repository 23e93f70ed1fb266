// Test helper: starts each test afresh and plays Blast through the Player's own scenes, as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "blast-prefs-" + Guid.NewGuid() + ".txt");

	protected Play()
	{
		Engine.Reset();
		Engine.log = log.Add;
		PlayerPrefs.path = prefs;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.systemLanguage = SystemLanguage.English;
		UnityEngine.Random.InitState(7);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		PlayIntroSound.mobile = false;
		Analytiks.session = 0;
		Scenes.Register();
	}

	public void Dispose() { File.Delete(prefs); }

	// Saved preferences, as an earlier run of the game left them.
	protected void Saved(params (string key, object value)[] values)
	{
		foreach (var (key, value) in values)
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else if (value is float f) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, (string)value);
		PlayerPrefs.Save();
	}

	// Starts the game as the Player does, and plays on until the Game scene has loaded.
	protected void Boot()
	{
		Engine.LoadScene("Intro");
		for (int i = 0; i < 1200 && Application.loadedLevelName != "Game"; i++) Engine.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
		Engine.Frame();
	}

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	// Plays on until the condition holds, for at most the given game time; says whether it came to hold.
	protected static bool Within(float seconds, Func<bool> condition)
	{
		for (float end = Time.time + seconds; Time.time < end; Engine.Frame())
			if (condition()) return true;
		return condition();
	}

	protected static GUIRecord Drawn(string text) { return GUI.drawn.FirstOrDefault(r => r.text == text); }
	protected static bool Shows(string text) { return Drawn(text) != null; }

	protected static void ClickAt(Rect r, float fraction = 0.5f)
	{
		GUI.pendingClick = new Vector2(r.x + r.width * fraction, r.y + r.height / 2);
		Engine.Frame();
		Engine.Frame();
	}
	protected static void Click(string text) { ClickAt(Drawn(text).rect); }

	protected static GameObject[] Named(string name) { return Engine.Objects().Where(go => go.name == name).ToArray(); }
	protected static T[] All<T>() where T : Component
	{
		return Engine.Objects().Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
	}
	protected static HeroController Hero() { return Named("hero(Clone)").Single().GetComponent<HeroController>(); }
}
