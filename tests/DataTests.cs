/*
 * Checks what survives a Launch(), which reloads the scene and runs one frame. The tests cover
 * coins and consumables, the defaults written when PlayerPrefs is empty, and how long golden boots
 * last after an upgrade.
 */
using UnityEngine;
using Xunit;

public class DataTests : Game
{
	[Fact]
	public void CoinsAndConsumablesWrittenByTheGameSurviveARelaunch()
	{
		Do("OnUpgrades", "OnCoinPlus", "OnCoinPlus", "OnCoinPlus");
		for (int i = 0; i < 10; i++) Do("OnClicker");
		Launch();
		Do("OnUpgrades");
		// Both values are read after a relaunch, so they must come from saved data and not from
		// the old scene.
		Assert.Equal("300", Text("BgCoins"));
		Assert.Equal("You have : 1", Text("HeadStartCount"));
	}

	[Fact]
	public void FirstLaunchDefaultsAreUsed()
	{
		// These are set to non-default values so the asserts prove that a first launch overwrites
		// them.
		GBL.MAGNET_POWER_UP_TIME = GBL.JETPACK_POWER_UP_TIME = 1;
		GBL.POWERUP_PLACEMENT = GBL.SCORE_MULTIPLIER = 2;
		GBL.curentPlayer = "FatThief";
		GBL.IS_TUTORIAL_ON = false;
		PlayerPrefs.DeleteAll();
		Launch();
		Assert.Equal(10f, GBL.MAGNET_POWER_UP_TIME);
		Assert.Equal(15f, GBL.JETPACK_POWER_UP_TIME);
		Assert.Equal(800, GBL.POWERUP_PLACEMENT);
		Assert.Equal(1, GBL.SCORE_MULTIPLIER);
		Assert.Equal("MainThief", GBL.curentPlayer);
		Assert.True(GBL.IS_TUTORIAL_ON);
	}

	// Issue 8: one golden boots upgrade makes them last 13 s after a relaunch.
	[Fact]
	public void UpgradedGoldenBootsLastThirteenSecondsAfterARelaunch()
	{
		for (int i = 0; i < 10; i++) Do("OnCoinPlus");
		Do("OnUpgrades", "OnGoldenBootsUpgrade");
		Launch();
		Do("OnPlay", "wait 1");
		SpawnPool pool = PoolManager.Pools["Powerup"];
		// Spawns the pickup one unit up and three ahead of the runner.
		pool.Spawn(pool.prefabs["GoldenBoots"], Runner.transform.position + new Vector3(0, 1, 3), Quaternion.identity);
		// Steps at most 100 frames of 1/45 s, stopping as soon as the boots switch on.
		for (int i = 0; i < 100 && !GBL.IS_GOLDENBOOTS_ON; i++) Host.Frame(1f / 45);
		Do("wait 12.5");
		// The boots must still be on at 12.5 s and off by 13.5 s.
		Assert.True(GBL.IS_GOLDENBOOTS_ON);
		Do("wait 1");
		Assert.False(GBL.IS_GOLDENBOOTS_ON);
	}
}
