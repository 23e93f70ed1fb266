/*
 * Plays the enemy formation through. It checks the grid and fleet size set by the difficulty,
 * squads launching once per timeInterval and flying to their places while the formation strafes
 * and comes down, a squad member flying a hand-set plan, the play-zone limit, and enemies diving
 * and firing after their wait. Each test raises the hero's health so it outlives the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
	/// <summary>
	/// The scene's EnemiesController, looked up fresh on each call.
	/// </summary>
	static EnemiesController Manager() { return (EnemiesController)Object.FindObjectOfType(typeof(EnemiesController)); }

	/// <summary>
	/// Destinations are relative to the manager, so its position is added; within 1 unit counts as
	/// placed.
	/// </summary>
	static bool AtItsPlace(EnemyController enemy)
	{
		return (enemy.transform.position - (enemy.destination + Manager().transform.position)).magnitude < 1;
	}

	[Fact]
	public void FormationIsBuiltByDifficultyAndSquadsFlyToTheirPlacesWhileItStrafes()
	{
		// A saved Level of 1 gives a 12 by 5 grid; the fleet fills between 2 and all 60 places.
		Saved(("Level", 1));
		Boot();
		Hero().health = 1000;
		Assert.Equal(12, GUISettingss.horSize);
		Assert.Equal(5, GUISettingss.verSize);
		int fleet = Manager().fleetSize;
		Assert.Equal(fleet, All<EnemyController>().Length);
		Assert.InRange(fleet, 2, 12 * 5);
		Assert.Empty(All<SquadMemberController>());

		// No squads exist at first; one appears after a timeInterval and another interval adds
		// more.
		Wait(Manager().timeInterval);
		SquadMemberController[] squad = All<SquadMemberController>();
		Assert.NotEmpty(squad);
		Assert.All(squad, member => Assert.True(member.isActive));
		Wait(Manager().timeInterval);
		Assert.True(All<SquadMemberController>().Length > squad.Length);

		float x = Manager().transform.position.x;
		// While enemies reach their places the formation's x changes, and within 40 s it comes
		// down to -maxVerMove.
		Assert.True(Within(20, () => All<EnemyController>().Any(enemy => AtItsPlace(enemy))));
		Assert.NotEqual(x, Manager().transform.position.x);
		Assert.True(Within(40, () => Manager().transform.position.z <= -Manager().maxVerMove));
	}

	[Fact]
	public void SquadMembersFlyTheirPlanFromItsFirstPhaseAndEnemiesKeepToThePlayZone()
	{
		Boot();
		Hero().health = 1000;
		SquadMemberController member = new GameObject("member").AddComponent<SquadMemberController>();
		member.initialSpeed = 30;
		member.angleStep = 2;
		member.angleSpeed = 60;
		// After one second of turning at angleSpeed 60, the member's yaw must lie between 10 and
		// 90 degrees.
		member.SetFlightPlan(new Vector3(0, 0, 10), new Vector3(0, 0, 40), new[] { 1, 0 }, 0);
		Wait(1);
		Assert.InRange(member.transform.eulerAngles.y, 10, 90);

		EnemyController enemy = null;
		// Finds an enemy heading home on its own (no squad, not diving, not yet placed), puts it 3
		// past verLimit, and one frame brings it back inside.
		Assert.True(Within(20, () => (enemy = All<EnemyController>().FirstOrDefault(e => e.isActive && e.squadObj == null && !e.isFlying && !AtItsPlace(e))) != null));
		enemy.transform.position = new Vector3(0, 0, GUISettingss.verLimit + 3);
		Engine.Frame();
		Assert.True(enemy.transform.position.z <= GUISettingss.verLimit);
	}

	[Fact]
	public void AfterTheirWaitEnemiesDiveAndFire()
	{
		Boot();
		Hero().health = 1000;
		// No enemy dives in the first 20 s, one does within the next 40 s, and an enemy bullet
		// follows within 10 s.
		Assert.False(Within(20, () => All<EnemyController>().Any(enemy => enemy.isFlying)));
		Assert.True(Within(40, () => All<EnemyController>().Any(enemy => enemy.isFlying)));
		Assert.True(Within(10, () => Named("enemyBullet_1(Clone)").Length > 0));
	}
}
