/*
 * Plays the hero's controls and weapons through: keyboard axes up to the movement limits, mouse
 * following, a gamepad button, the Android touch pad and fire button, bullets flying and expiring,
 * and each powerup's fire pattern until powerups time out. Fire is the shared step for shooting
 * and counting bullets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests : Play
{
	/// <summary>
	/// Presses for one frame and counts only the bullets made in that frame, then waits so the next
	/// shot is not held back.
	/// </summary>
	static int Fire(string button = "Fire", float after = 0.4f)
	{
		int before = Named("heroBullet(Clone)").Length;
		Input.Press(button);
		Engine.Frame();
		Input.Release(button);
		int made = Named("heroBullet(Clone)").Length - before;
		Wait(after);
		return made;
	}

	[Fact]
	public void KeyboardMovesTheHeroToItsLimitsMouseLeadsItAndAGamepadButtonFires()
	{
		Boot();
		Transform hero = Hero().transform;
		Hero().health = 1000;
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", -1);
		Wait(3);
		// Three seconds of full right and down clamp the hero at x 65 and z -52.
		Assert.Equal(65, hero.position.x);
		Assert.Equal(-58 + 6, hero.position.z);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);

		GUISettingss.mouseControl = true;
		// With mouseControl the hero moves to the world point under the mouse, within 1 unit.
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-20, 0, 10));
		Wait(3);
		Assert.InRange((hero.position - new Vector3(-20, 0, 10)).magnitude, 0, 1);
		GUISettingss.mouseControl = false;

		// The gamepad's A button fires one bullet.
		Assert.Equal(1, Fire("A"));
	}

	[Fact]
	public void OnAndroidATouchInThePadMovesTheHeroAndATouchOnTheButtonFires()
	{
		Application.platform = RuntimePlatform.Android;
		Boot();
		Transform hero = Hero().transform;
		// A touch at (200, 140) lies in the pad and moves the hero right to x 35..45 in one
		// second.
		Input.SetTouch(0, TouchPhase.Began, new Vector2(200, 140));
		Wait(1);
		Assert.InRange(hero.position.x, 35, 45);
		Input.SetTouch(0, TouchPhase.Ended, new Vector2(200, 140));
		Engine.Frame();

		// A second finger on the button at (1180, 100) fires and sets buttonPressed.
		Input.SetTouch(1, TouchPhase.Began, new Vector2(1180, 100));
		Engine.Frame();
		Assert.Single(Named("heroBullet(Clone)"));
		Assert.True(GUIGame.buttonPressed);
	}

	[Fact]
	public void FireShootsBulletsThatFlyAndExpireAndPowerupsChangeTheFire()
	{
		Boot();
		HeroController hero = Hero();
		Assert.Equal(1, Fire());
		GameObject bullet = Named("heroBullet(Clone)").Single();
		// After the 0.4 s wait the bullet lies between z -6.5 and 8.5; 1.2 s later it is gone.
		Assert.InRange(bullet.transform.position.z, -40 + 3.5f + 30, -40 + 3.5f + 45);
		Wait(1.2f);
		Assert.True(bullet == null);

		// Powerup 0 freezes; with powerup 2 a shot 0.2 s after the last one still fires.
		hero.AddPowerup(0);
		Assert.True(GUISettingss.isFreezing);
		hero.AddPowerup(2);
		Assert.Equal(1, Fire("Fire", 0.2f));
		Assert.Equal(1, Fire());
		hero.AddPowerup(3);
		// Powerups 3 and 4 fire three bullets a press.
		Assert.Equal(3, Fire());
		hero.AddPowerup(4);
		Assert.Equal(3, Fire());
		// A side bullet of the spread moves 20 degrees off straight ahead, within 1 degree.
		Transform spread = Named("heroBullet(Clone)").First(b => b.transform.eulerAngles.y > 10 && b.transform.eulerAngles.y < 180).transform;
		Vector3 from = spread.position;
		Engine.Frame();
		Assert.Equal(20, Vector3.Angle(spread.position - from, Vector3.forward), 1);
		hero.AddPowerup(5);
		Fire();
		Assert.Single(Named("heroLaser(Clone)"));

		// After powerupTimeLimit the next press returns fireType to 0, and single shots follow.
		Wait(hero.powerupTimeLimit);
		Fire();
		Assert.Equal(0, hero.fireType);
		Wait(0.3f);
		Assert.Equal(1, Fire());
	}
}
