/*
 * Plays whole game rules through: hits and score, hero damage and explosion, losing the hero and
 * game over, level-ups with a growing formation, purple squads and powerups, the instructions
 * panel and the local high-score list. Bullets are spawned by hand at chosen places, so a hit does
 * not depend on aim.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	/// <summary>
	/// Turned 180 degrees about y, the enemy's bullet faces -z, towards the hero below it.
	/// </summary>
	static GameObject EnemyBulletAt(Vector3 position)
	{
		EnemyController enemy = All<EnemyController>().First();
		return Object.Instantiate(enemy.bullet, position, Quaternion.Euler(0, 180, 0));
	}

	[Fact]
	public void HeroBulletsDestroyEnemiesForScoreAndEnemyBulletsDamageTheHeroUntilItExplodes()
	{
		Boot();
		HeroController hero = Hero();
		hero.health = 1000;
		Wait(30);
		// After 30 s the formation has settled; this picks a placed enemy in the upper half.
		EnemyController target = All<EnemyController>().First(e => !e.isFlying && e.transform.position.z > 0);
		GameObject enemy = target.gameObject;
		// A hero bullet dropped on the enemy scores its value within 0.2 s, starting from 0, and
		// explodes it; the object is destroyed about 7 s later.
		Object.Instantiate(hero.bullet, target.transform.position, Quaternion.identity);
		Wait(0.2f);
		Assert.Equal(target.score, GUISettingss.score);
		Assert.True(enemy.GetComponent<Detonator>().exploded);
		Wait(7);
		Assert.True(enemy == null);

		// With health 2 each enemy bullet takes 1: the first leaves 1, the second explodes the
		// hero and moves it to z -10000.
		hero.health = 2;
		EnemyBulletAt(hero.transform.position + new Vector3(0, 0, 6));
		Wait(0.3f);
		Assert.Equal(1, hero.health);
		EnemyBulletAt(hero.transform.position + new Vector3(0, 0, 6));
		Wait(0.3f);
		Assert.True(hero.GetComponent<Detonator>().exploded);
		Assert.Equal(-10000, hero.transform.position.z);
	}

	[Fact]
	public void ALostHeroIsReplacedAndUnregisteredTheFirstLossEndsTheGame()
	{
		Boot();
		// The HUD starts with level 1, score 0 and three hero icons.
		Assert.True(Shows("Level 1"));
		Assert.True(Shows("Score 0"));
		Assert.Equal(3, GUI.drawn.Count(r => r.text == "heroIcon"));
		GameObject first = Hero().gameObject;
		Hero().health = 1;
		EnemyBulletAt(first.transform.position + new Vector3(0, 0, 6));
		// 7.2 s covers the explosion and its removal; a new hero is made, yet comingLives is -1
		// and Game Over shows.
		Wait(7.2f);
		Assert.True(first == null);
		Assert.Single(Named("hero(Clone)"));
		Assert.Equal(-1, GUISettingss.comingLives);
		Assert.True(Shows("Game Over"));
		// The score set here is cleared once the game moves to About 3 s later.
		GUISettingss.score = 500;
		Wait(3);
		Assert.Equal("About", Application.loadedLevelName);
		Assert.Equal(0, GUISettingss.score);
	}

	[Fact]
	public void WhenEveryEnemyIsGoneTheLevelRisesWithALargerFormation()
	{
		Boot();
		Hero().health = 1000;
		// Clearing every enemy raises the level within 2.1 s, widens the grid by 2 and fills it
		// again; the banner is gone 4 s later.
		int width = GUISettingss.horSize;
		foreach (EnemyController enemy in All<EnemyController>()) Object.Destroy(enemy.gameObject);
		Wait(2.1f);
		Assert.Equal(2, GUISettingss.level);
		Assert.True(Shows("Entering Level 2"));
		Assert.Equal(width + 2, GUISettingss.horSize);
		Assert.NotEmpty(All<EnemyController>());
		Wait(4);
		Assert.False(Shows("Entering Level 2"));

		int rows = GUISettingss.verSize;
		// Each clear widens the grid by 2 while rows stay the same, until horSize reaches
		// MaxHorSize.
		while (GUISettingss.horSize < GUISettingss.MaxHorSize)
		{
			int level = GUISettingss.level;
			foreach (EnemyController enemy in All<EnemyController>()) Object.Destroy(enemy.gameObject);
			Assert.True(Within(5, () => GUISettingss.level > level));
			Assert.Equal(rows, GUISettingss.verSize);
		}
		// The next clear adds one row instead.
		foreach (EnemyController enemy in All<EnemyController>()) Object.Destroy(enemy.gameObject);
		Assert.True(Within(5, () => GUISettingss.verSize == rows + 1));
	}

	[Fact]
	public void PurpleSquadsFlyAcrossAndOneShotDownLeavesAPowerupForTheHero()
	{
		Boot();
		HeroController hero = Hero();
		hero.health = 1000;
		// At 10.9 s ten purple enemies are out; one second later one near x 0 is chosen.
		Wait(10.9f);
		Assert.Equal(10, All<EnemyPController>().Length);
		Wait(1);
		EnemyPController purple = All<EnemyPController>().First(p => Mathf.Abs(p.transform.position.x) < 50);
		// The purple's forward turned 90 degrees about y, its right side, scaled to 3.4 units; the
		// bullet is placed there.
		Vector3 aside = new Vector3(purple.transform.forward.z, 0, -purple.transform.forward.x) * 3.4f;
		Object.Instantiate(hero.bullet, purple.transform.position + aside, Quaternion.identity);
		Engine.Frame();
		Engine.Frame();
		// Two frames later exactly one powerup exists.
		GameObject powerup = Named("powerup(Clone)").Single();
		int type = powerup.GetComponent<PowerupController>().powerupType;
		// Moving the hero onto the powerup collects it in two frames.
		hero.transform.position = powerup.transform.position;
		Engine.Frame();
		Engine.Frame();
		Assert.True(powerup == null);
		// Type 0 freezes the enemies, 1 adds a shield, any other type becomes the fire type.
		if (type == 0) Assert.True(GUISettingss.isFreezing);
		else if (type == 1) Assert.Single(Named("heroShield(Clone)"));
		else Assert.Equal(type, hero.fireType);
	}

	[Fact]
	public void InstructionsShowAtGameStartAndGoWithAnyKey()
	{
		Boot();
		Assert.True(Shows("Mission Debrief"));
		Assert.True(Shows("instructionsKeyboard"));
		Input.Press("Space");
		Wait(0.1f);
		Assert.False(Shows("Mission Debrief"));

		Saved(("ShowInstructions", 0));
		Boot();
		Assert.False(Shows("Mission Debrief"));
	}

	[Fact]
	public void AScoreAboveTheLowestSavedOneIsKeptAndListedUnderLocal()
	{
		// Saved scores sit in slots 0, 1 and 9; the rest are empty.
		Saved(("MyScore0", 300), ("MyScore1", 900), ("MyScore9", 5000));
		Boot();
		GUISettingss.score = 1200;
		Click("Scores");
		Click("Local");
		// Passes only if 5000 stays in slot 9 and the new 1200 has gone into slot 8.
		Assert.Equal(1200, PlayerPrefs.GetInt("MyScore9", 0) == 5000 ? PlayerPrefs.GetInt("MyScore8", 0) : -1);
		// The local list shows the four scores in descending order, each as the last word of its
		// label.
		Assert.Equal(new[] { "5000", "1200", "900", "300" }, GUI.drawn.Where(r => r.kind == "Label" && r.text.Contains(".  "))
			.Select(r => r.text.Split(' ').Last()).Take(4));
	}
}
