/*
 * Feeds LevelCompleteResult values straight into the level-complete screen without playing. The
 * tests check the star it awards and what UserSettings stores for best time, star, unlocked level
 * and last selected level. They also cover reset to defaults and the ten-level cap that the unlock
 * purchase lifts.
 */
using Beltalix;
using UnityEngine;
using Xunit;

/// <summary>The level-complete scoring, the stored progress and settings, and the store's paths.</summary>
public class ScoreRuleTests : GameTest
{
	private UserSettings settings { get { return UserSettings.I; } }

	/// <summary>Finishes a level of 20 orbs as World hands it on; returns the overall star.</summary>
	private StarValue Complete(int pLevel, double pTime, int pOrbs = 20, int pLivesLost = 0, int pShieldsLost = 0, bool pExpert = false)
	{
		// Each call replaces the static Result and loads the scene, which sets Star on that
		// result. OrbsOnLevel is always 20, so pOrbs sets the share of orbs collected.
		LevelCompleteScreen.Result = new LevelCompleteResult { LevelNum = pLevel, CompletionTime = (float)pTime, Expert = pExpert, OrbsCollected = pOrbs, OrbsOnLevel = 20, PlayerLivesLost = pLivesLost, PlayerLostShields = pShieldsLost };
		Load("LevelComplete");
		return LevelCompleteScreen.Result.Star;
	}

	/// <summary>
	/// Read with 20 orbs, no losses and 112 s as gold. 15 orbs is silver and 14 is bronze; one
	/// shield lost is silver, and a life plus a shield is bronze. 112.5 s is silver and 132 s is
	/// bronze, while 91 s in expert is only silver.
	/// </summary>
	[Theory]
	[InlineData(20, 0, 0, 112, false, StarValue.Gold)]
	[InlineData(15, 0, 0, 112, false, StarValue.Silver)]
	[InlineData(14, 0, 0, 112, false, StarValue.Bronze)]
	[InlineData(20, 0, 1, 112, false, StarValue.Silver)]
	[InlineData(20, 1, 1, 112, false, StarValue.Bronze)]
	[InlineData(20, 0, 0, 112.5, false, StarValue.Silver)]
	[InlineData(20, 0, 0, 132, false, StarValue.Bronze)]
	[InlineData(20, 0, 0, 91, true, StarValue.Silver)]
	public void EachStarHasItsThresholdsAndTheOverallIsTheLowest(int pOrbs, int pLivesLost, int pShieldsLost, double pTime, bool pExpert, StarValue pStar)
	{
		Assert.Equal(pStar, Complete(1, pTime, pOrbs, pLivesLost, pShieldsLost, pExpert));
		// The stored star is the enum value plus one; for example, gold is stored as 3.
		Assert.Equal((int)pStar + 1, settings.GetLevelStar(1, pExpert));
	}

	[Fact]
	public void BestTimeIsKeptUntilBeatenInItsOwnMode()
	{
		// 120 s does not replace 100 s, but 90 s does, and the expert time for the same level
		// stays at 0.
		Complete(3, 100);
		Complete(3, 120);
		Assert.Equal(100f, settings.GetBestTime(3, false));
		Complete(3, 90);
		Assert.Equal(90f, settings.GetBestTime(3, false));
		Assert.Equal(0f, settings.GetBestTime(3, true));
	}

	[Fact]
	public void StarIsStoredOnlyWhenRaised()
	{
		// 500 s earns the lowest star, stored as 1. 62 s raises it to 3, and a later silver run
		// with 15 orbs leaves 3 in place.
		Complete(2, 500);
		Assert.Equal(1, settings.GetLevelStar(2, false));
		Complete(2, 62);
		Complete(2, 70, 15);
		Assert.Equal(3, settings.GetLevelStar(2, false));
	}

	[Fact]
	public void NextLevelUnlocksOnlyUpwardWithinTen()
	{
		// Finishing level 4 unlocks level 5. Finishing level 2 leaves 5 unlocked but sets the last
		// selected level to 3, and finishing level 10 stops at 10.
		Complete(4, 500);
		Assert.Equal(5, settings.GetMaxSelectableLevel());
		Complete(2, 500);
		Assert.Equal(5, settings.GetMaxSelectableLevel());
		Assert.Equal(3, settings.GetLastSelectedLevel());
		Complete(10, 500);
		Assert.Equal(10, settings.GetMaxSelectableLevel());
		Assert.Equal(10, settings.GetLastSelectedLevel());
	}

	[Fact]
	public void ResetToDefaultsErasesProgressAndSettings()
	{
		// The calibration before any change is kept so the test can check that reset puts it back,
		// along with erasing progress and expert.
		Quaternion centre = settings.centerCalibration;
		Complete(1, 100);
		settings.SetExpert(true);
		Host.acceleration = new Vector3(0.2f, 0.5f, -0.8f);
		settings.Calibrate();
		settings.ResetToDefaults();
		Assert.False(settings.GetHasAnyProgress());
		Assert.Equal(0f, settings.GetBestTime(1, false));
		Assert.Equal(1, settings.GetMaxSelectableLevel());
		Assert.False(settings.expert);
		Assert.Equal(centre, settings.centerCalibration);
	}

	[Fact]
	public void UnlockedLevelsStayWithinTenUntilThePurchaseOpensAll()
	{
		// The setter keeps the value between 1 and 10. After the purchase and a new store Init,
		// the maximum still reads 10.
		settings.SetMaxSelectableLevel(15);
		Assert.Equal(10, settings.GetMaxSelectableLevel());
		settings.SetMaxSelectableLevel(0);
		Assert.Equal(1, settings.GetMaxSelectableLevel());
		PurchaseManager.RecordPurchaseForTest(UnlockAll);
		DarkNebulaStore.Instance.Init();
		Assert.Equal(10, settings.GetMaxSelectableLevel());
	}
}
