/*
 * Checks start-up and the menu screens. Saved settings are applied during Intro, the game stays
 * locked without a valid e-mail and key, and Intro moves on to Game after about three seconds. The
 * navigation bar loads and marks each screen, saves on scene change and on quitting, and the
 * Settings screen changes fighter colour, difficulty, volumes, toggles and language.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndScreensTests : Play
{
	[Fact]
	public void StartUpReadsTheSavedSettingsStaysLockedAndGoesToTheGameAfterTheIntro()
	{
		// After 2 s in Intro the saved values are in place, while Intro is still showing.
		Saved(("VolumeFX", 0.3f), ("Level", 2), ("FighterColor", 4), ("MouseControl", 1), ("Language", 3));
		Engine.LoadScene("Intro");
		Wait(2);
		Assert.Equal(0.3f, GUISettingss.volumeFX);
		Assert.Equal(2, GUISettingss.selectionLevel);
		Assert.Equal(4, GUISettingss.fighterColor);
		Assert.True(GUISettingss.mouseControl);
		Assert.Equal(3, LanguageManager.loadedLang);
		Assert.Equal("Intro", Application.loadedLevelName);
		// About a second more and Game loads.
		Wait(1.1f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.False(GUIAbout.unlocked);
	}

	[Fact]
	public void AnEmailWithAWrongKeyCodeStaysLockedAndSaysSo()
	{
		// A saved e-mail with a wrong code shows the e-mail/key message and leaves the game
		// locked.
		Saved(("Email", "pilot@example.com"), ("KeyCode", "WRONG-KEY-CODE"));
		Engine.LoadScene("Intro");
		Wait(1.5f);
		Assert.True(Shows(LanguageManager.GetText("IntroEmailKeyCode")));
		Assert.False(GUIAbout.unlocked);
	}

	[Fact]
	public void NavigationBarLoadsAndMarksEachScreenSavesAndQuits()
	{
		Boot();
		Assert.True(Shows("New Game"));
		// Each button loads its scene, and that scene's grid marks it as selected 0.
		foreach (string screen in new[] { "Settings", "Scores", "About" })
		{
			Click(screen);
			Assert.Equal(screen, Application.loadedLevelName);
			Assert.Contains(GUI.drawn, r => r.kind == "Grid" && r.text == screen && r.state == "selected 0");
		}
		// Changing scene saves the settings; the prefs file holds one key, a tab and the value a
		// line.
		GUISettingss.volumeBG = 0.25f;
		Click("Game");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Contains("VolumeBG\t0.25", File.ReadAllLines(PlayerPrefs.path));
		GUISettingss.fighterColor = 5;
		// Quit does not end at once; within a second it has, and the settings are saved.
		Application.Quit();
		Assert.False(Application.quitting);
		Assert.True(Within(1, () => Application.quitting));
		Assert.Contains("FighterColor\t5", File.ReadAllLines(PlayerPrefs.path));
	}

	[Fact]
	public void SettingsScreenChangesTheSettingsAndTheLanguage()
	{
		Boot();
		Click("Settings");
		// Each click moves the colour on by one, wrapping after 5: 1, 2, 3, 4, 5, 0, 1.
		for (int expected = 1; expected <= 7; expected++)
		{
			Click("Fighter");
			Assert.Equal(expected % 6, GUISettingss.fighterColor);
		}
		Click("Advanced");
		Assert.Equal(2, GUISettingss.selectionLevel);
		Click("Beginner");
		Assert.Equal(0, GUISettingss.selectionLevel);
		GUIRecord[] sliders = GUI.drawn.Where(r => r.kind == "Slider").ToArray();
		// The first slider is the effects volume, the second the music; a click at 25% or 75% of
		// the width sets that value.
		ClickAt(sliders[0].rect, 0.25f);
		ClickAt(sliders[1].rect, 0.75f);
		Assert.Equal(0.25f, GUISettingss.volumeFX, 2);
		Assert.Equal(0.75f, GUISettingss.volumeBG, 2);
		bool relax = GUISettingss.relaxMode, cursor = GUISettingss.showtheCursor;
		Click("Relax Mode");
		Click("Hide Cursor");
		Assert.Equal(!relax, GUISettingss.relaxMode);
		Assert.Equal(!cursor, GUISettingss.showtheCursor);
		// The eighth grid cell with no text chooses language 7, loads it, and the Fighter label is
		// translated.
		ClickAt(GUI.drawn.Where(r => r.kind == "Grid" && r.text == "").ElementAt(7).rect);
		Assert.Equal(7, GUISettingss.defaultLanguage);
		Assert.Equal(7, LanguageManager.loadedLang);
		Assert.True(Shows(LanguageManager.GetText("Fighter")));
		Assert.NotEqual("Fighter", LanguageManager.GetText("Fighter"));

		// The Game button now carries its translated text.
		Click(LanguageManager.GetText("Game"));
		Engine.Frame();
		// Seven clicks left fighterColor at 1, so the hero's Nave uses Designs[1].
		MeshRenderer nave = (MeshRenderer)Hero().Nave.GetComponent(typeof(MeshRenderer));
		Assert.Same(Hero().Designs[1], nave.sharedMaterial);
	}
}
