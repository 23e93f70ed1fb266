/*
 * Checks spinning models and language loading. The Settings fighter turns by -80 degrees a second
 * about y and the hero shield by -80 degrees a second about z (0.5 s gives 320). LoadLanguage
 * swaps the texts while unknown keys come back unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModelAndLanguageTests : Play
{
	[Fact]
	public void SpinningModelsTurnByTheirRotationSpeed()
	{
		Boot();
		Click("Settings");
		Transform fighter = Named("Fighter").Single().transform;
		float before = fighter.eulerAngles.y;
		Wait(1);
		Assert.Equal(Mathf.Repeat(before - 80, 360), fighter.eulerAngles.y, 1);

		Click("Game");
		// A second shield powerup still leaves a single shield and no freeze.
		Hero().AddPowerup(1);
		Hero().AddPowerup(1);
		Assert.False(GUISettingss.isFreezing);
		Transform shield = Named("heroShield(Clone)").Single().transform;
		Wait(0.5f);
		Assert.Equal(360 - 40, shield.eulerAngles.z, 1);
	}

	[Fact]
	public void LanguagesChangeTheTextsAndUnknownKeysStayAsTheyAre()
	{
		Engine.LoadScene("About");
		// The coroutine runs on the About scene's Navigation object; index 2 is English, 4 German.
		GameObject.Find("Navigation").GetComponent<GUINavegation>().StartCoroutine(LanguageManager.LoadLanguage(2));
		Assert.Equal("Destroy all the enemy fighters before they destroy you.", LanguageManager.GetText("DestroyAllFighters"));
		GameObject.Find("Navigation").GetComponent<GUINavegation>().StartCoroutine(LanguageManager.LoadLanguage(4));
		Assert.True(LanguageManager.allDone);
		Assert.Equal(4, LanguageManager.loadedLang);
		Assert.NotEqual("Settings", LanguageManager.GetText("Settings"));
		Assert.Equal("No Such Key", LanguageManager.GetText("No Such Key"));
	}
}
