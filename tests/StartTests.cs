/*
 * Checks what the first launch shows, spawns, plays and saves as defaults, and that the ad SDK is
 * started at launch.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void FirstLaunchShowsHomeSpawnsTheAvatarAndWritesDefaults()
	{
		Assert.True(Shown("HomePanel"));
		Assert.False(Shown("InGamePanel"));
		Assert.Equal("MainThief(Clone)", Runner.name);
		Assert.True(Runner.gameObject.activeInHierarchy);
		Assert.Contains("[audio] play Intro", log.ToString());
		CityRunnerDataTemplate saved = Saved;
		Assert.Equal("MainThief", saved.CurrentAvatar);
		Assert.Equal(1, saved.ScoreMultiplier);
		Assert.Equal(800, saved.PickupSpawnDistance);
		Assert.Equal(1000, saved.BoostUpgradeValue);
		Assert.True(saved.MusicValue && saved.SoundValue && saved.IsTutorialOn);
	}

	[Fact]
	public void AdSdkStartsThroughTheJavaBridge()
	{
		// The log records the Android Java call made at launch.
		Assert.Contains("[android] com.apperhand.unity.wrapper.StartAppWrapper.initSDK()", log.ToString());
	}
}
