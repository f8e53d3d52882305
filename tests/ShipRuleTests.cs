/*
 * Tests the ship, doors, skill meter and World's screen bands directly on the demo levels. A level
 * scene is loaded without the loading screen, and trigger methods or placement take the place of
 * steering. MoveTo sets the ship's position and then waits briefly, so triggers at the new spot
 * run before the test checks.
 */
using UnityEngine;
using Xunit;

/// <summary>The ship's rules, the doors, the skill meter and World's bands, on the demo levels.</summary>
public class ShipRuleTests : GameTest
{
	/// <summary>Loads a level as the loading screen does; returns its ship.</summary>
	private Vessel Fly(int pLevel)
	{
		LoadLevelScreen.LevelToLoad = pLevel;
		// Level N is loaded straight from its scene "level1-N", with LevelToLoad set to match.
		Load("level1-" + pLevel);
		return World.vessel;
	}

	/// <summary>Puts the ship on the track at pZ and lets the physics find what it touches.</summary>
	private void MoveTo(float pZ)
	{
		World.vessel.transform.position = new Vector3(160, 0, pZ);
		// The short wait lets the colliders at the new position register the ship.
		Play("wait 0.1");
	}

	[Fact]
	public void AHitCostsThirtyThenABlinkOfInvincibilityAndBelowZeroKills()
	{
		Vessel vessel = Fly(2);
		// A hit takes the shield from 40 to 10. A second hit, or a spike, during the blink
		// afterwards costs nothing. After 3.4 s a hit takes the shield below zero, costing one
		// life and counting one shield lost.
		Assert.True(vessel.TriggerBulletCollision());
		Assert.Equal(10, vessel.shield);
		Assert.False(vessel.TriggerBulletCollision());
		vessel.TriggerSpike();
		Assert.Equal(0, vessel.LivesLostOnThisLevel);
		Play("wait 3.4");
		Assert.True(vessel.TriggerBulletCollision());
		Assert.Equal(1, vessel.LivesLostOnThisLevel);
		Assert.Equal(1, vessel.ShieldsLostOnThisLevel);
	}

	[Fact]
	public void CheckpointsCountOnlyForwardAndNotWhileFalling()
	{
		Vessel vessel = Fly(2);
		// Checkpoint 500 is behind 700 and is ignored, and checkpoint 900 arrives during the fall
		// and is ignored too. The ship respawns at 700 with one life lost.
		vessel.TriggerCheckpoint(700);
		vessel.TriggerCheckpoint(500);
		vessel.TriggerFall();
		vessel.TriggerCheckpoint(900);
		Play("wait 1.5");
		Assert.Equal(1, vessel.LivesLostOnThisLevel);
		Assert.False(vessel.IsFalling);
		Assert.Equal(700f, vessel.transform.position.z);
	}

	[Fact]
	public void TheHundredthOrbGivesALifeAndStartsTheCountAgain()
	{
		Vessel vessel = Fly(2);
		// Orbs 1 to 99 each return true and are counted. The hundredth returns false, sets the
		// count back to 0 and raises Lives from 3 to 4.
		for (int i = 1; i < 100; i++)
		{
			Assert.True(vessel.TriggerLifeOrb(Vector3.zero));
		}
		Assert.Equal(99, Vessel.Orbs);
		Assert.False(vessel.TriggerLifeOrb(Vector3.zero));
		Assert.Equal(0, Vessel.Orbs);
		Assert.Equal(4, Vessel.Lives);
		Assert.Contains("EXTRA LIFE!", Look());
	}

	[Fact]
	public void ShieldIsGivenOnlyBelowItsStart()
	{
		Vessel vessel = Fly(2);
		// A full shield is refused. After a hit leaves 10, the shield goes back to 40, and a
		// second offer is refused.
		Assert.False(vessel.TriggerGiveShield());
		vessel.TriggerBulletCollision();
		Assert.True(vessel.TriggerGiveShield());
		Assert.Equal(40, vessel.shield);
		Assert.False(vessel.TriggerGiveShield());
	}

	[Fact]
	public void EnergyIsReportedOnlyWhenNew()
	{
		Vessel vessel = Fly(2);
		// The same colour again returns false, while a new colour replaces the old one. Clearing
		// with 0 also returns false.
		Assert.True(vessel.TriggerEnergy(Vessel.ENERGY_COLOR_RED));
		Assert.False(vessel.TriggerEnergy(Vessel.ENERGY_COLOR_RED));
		Assert.True(vessel.TriggerEnergy(Vessel.ENERGY_COLOR_BLUE));
		Assert.False(vessel.TriggerEnergy(0));
		Assert.Equal(0, vessel.currentEnergy);
	}

	[Fact]
	public void MatrixDeathsCostNoLifeAndRespawnInvincible()
	{
		Vessel vessel = Fly(11);
		// In the matrix a death at 600 respawns the ship at 300 without losing a life. A second
		// spike one second after the respawn leaves the ship at 600.
		MoveTo(600);
		vessel.TriggerSpike();
		Play("wait 1");
		Assert.Equal(300f, vessel.transform.position.z);
		Assert.Equal(3, Vessel.Lives);
		Assert.Equal(0, vessel.LivesLostOnThisLevel);
		MoveTo(600);
		vessel.TriggerSpike();
		Play("wait 1");
		Assert.Equal(600f, vessel.transform.position.z);
	}

	[Fact]
	public void LaserDoorShowsItsColourAndOpensOnlyOnIt()
	{
		Fly(2);
		GameObject door = GameObject.Find("LaserDoor");
		// The door shows its red clip. Blue energy does not open it; after red is collected at
		// 1150, the door's collider is removed rather than disabled and the energy is spent.
		Assert.Equal("LaserDoorRed", door.GetComponentInChildren<tk2dAnimatedSprite>().CurrentClip.name);
		World.vessel.TriggerEnergy(Vessel.ENERGY_COLOR_BLUE);
		MoveTo(1285);
		Assert.NotNull(door.collider);
		MoveTo(1150);
		Assert.Equal(Vessel.ENERGY_COLOR_RED, World.vessel.currentEnergy);
		MoveTo(1285);
		Assert.Null(door.collider);
		Assert.Equal(0, World.vessel.currentEnergy);
	}

	[Fact]
	public void FirewallBreaksOnlyOnRed()
	{
		Fly(11);
		GameObject firewall = GameObject.Find("Firewall");
		// Green energy leaves the firewall standing. Red disables its collider, spends the energy,
		// and the message appears within two seconds.
		World.vessel.TriggerEnergy(Vessel.ENERGY_COLOR_GREEN);
		MoveTo(1300);
		Assert.True(firewall.collider.enabled);
		MoveTo(1260);
		World.vessel.TriggerEnergy(Vessel.ENERGY_COLOR_RED);
		MoveTo(1300);
		Assert.False(firewall.collider.enabled);
		Assert.Equal(0, World.vessel.currentEnergy);
		Play("wait 2");
		Assert.Contains("FIREWALL 1 DOWN!", Look());
	}

	/// <summary>
	/// One checkpoint gives 1.05 and twelve stop at 1.5. Two deaths give 0.65 from the start and
	/// 0.825 after the cap, while in expert three deaths leave 1.5.
	/// </summary>
	[Theory]
	[InlineData(false, "c", 1.05f)]
	[InlineData(false, "cccccccccccc", 1.5f)]
	[InlineData(false, "ccccccccccccdd", 0.825f)]
	[InlineData(false, "dd", 0.65f)]
	[InlineData(true, "ddd", 1.5f)]
	public void SkillMeterSetsTheDifficultyWithinItsBounds(bool pExpert, string pEvents, float pDifficulty)
	{
		float difficulty = 0;
		World.SignalDifficultyChanged += pValue => difficulty = pValue;
		UserSettings.I.SetExpert(pExpert);
		Fly(2);
		foreach (char e in pEvents)
		{
			if (e == 'c')
			{
				World.skillMeter.NotifyOfCheckpoint();
			}
			else
			{
				World.skillMeter.NotifyOfDeath();
			}
		}
		Assert.Equal(pDifficulty, difficulty, 4);
	}

	[Fact]
	public void AboutToShowBandAndFrozenZoneLieAboveTheWindow()
	{
		Fly(2);
		// The band covers top plus 1 to top plus 30 inclusive: the exact top and top plus 31 fall
		// outside. Freezing starts just past top plus 600.
		float top = World.cameraFollow.windowPosZ + Constants.VirtualScreenHeight;
		Assert.False(World.IsAboutToShowOnScreen(top, 30));
		Assert.True(World.IsAboutToShowOnScreen(top + 1, 30));
		Assert.True(World.IsAboutToShowOnScreen(top + 30, 30));
		Assert.False(World.IsAboutToShowOnScreen(top + 31, 30));
		Assert.False(World.IsFrozen(top + 600));
		Assert.True(World.IsFrozen(top + 601));
	}

	[Fact]
	public void AFrozenPitRestsUntilTheWindowNearsThenSwallowsTheShip()
	{
		Fly(2);
		Collider abyss = GameObject.Find("Abyss").collider;
		World.vessel.transform.position = new Vector3(160, 0, 1000);
		// With the window pulled back, the pit stays frozen with its collider off and the ship
		// crosses it. As the window advances over the next second, the collider turns on and the
		// ship falls.
		World.cameraFollow.windowPosZ = -600;
		Play("wait 0.2");
		Assert.False(abyss.enabled);
		Assert.False(World.vessel.IsFalling);
		Play("wait 1");
		Assert.True(abyss.enabled);
		Assert.True(World.vessel.IsFalling);
	}

	[Fact]
	public void WellDonePicksEachOfItsFourPraises()
	{
		string[] praises = { "EXCELLENT!", "PERFECT!", "SUPERB!", "OUTSTANDING!" };
		string seen = string.Empty;
		// Flies to z 1750 up to 80 times and stops once all four praises have been seen.
		for (int i = 0; i < 80 && !System.Array.TrueForAll(praises, seen.Contains); i++)
		{
			Fly(2);
			MoveTo(1750);
			seen += Look();
		}
		Assert.All(praises, pPraise => Assert.Contains(pPraise, seen));
	}
}
