/*
 * Places power-ups in front of the runner and checks how each one behaves while active and when it
 * times out: speed, textures, HUD text, timer bar and flight height. Ahead wraps the object pools.
 * Speed samples the runner's forward motion over a timed wait. Durations are checked by asserting
 * a power-up is still on just before its time and off just after.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Places pool objects in front of the runner.</summary>
static class Ahead
{
	/// <summary>
	/// x is the lane and y the height. The z position is the runner's current z plus dz, so the
	/// spawn always lands the same distance ahead.
	/// </summary>
	public static Transform Spawn(string pool, string prefab, float dz, float x = 0, float y = 1)
	{
		SpawnPool p = PoolManager.Pools[pool];
		return p.Spawn(p.prefabs[prefab], new Vector3(x, y, Scene.gm.playerScript.transform.position.z + dz), Quaternion.identity);
	}

	/// <summary>Clears the road's random power-up, then puts the named ones where the runner is.</summary>
	public static void PowerUps(params string[] names)
	{
		// Despawning the whole pool first stops a randomly placed power-up from taking effect
		// alongside the ones under test.
		PoolManager.Pools["Powerup"].DespawnAll();
		foreach (string name in names) Spawn("Powerup", name, 1);
	}

	/// <summary>
	/// Only active coins at exactly y 8.5, the flight-trail height, are counted. Ground coins at
	/// other heights are ignored.
	/// </summary>
	public static int TrailCoins()
	{
		int n = 0;
		foreach (Transform coin in PoolManager.Pools["Coin"].transform)
			if (coin.gameObject.activeSelf && coin.position.y == 8.5f) n++;
		return n;
	}
}

public class PowerUpTests : Game
{
	/// <summary>
	/// Average forward speed over a half-second wait, e.g. 11 units in 0.5 s gives 22.
	/// </summary>
	float Speed()
	{
		float z = Runner.transform.position.z, t = Time.time;
		Do("wait 0.5");
		return (Runner.transform.position.z - z) / (Time.time - t);
	}

	[Fact]
	public void MagnetPickedUpInARunFillsTheTimerBarAndEndsOnTime()
	{
		Do("OnTutorialChange", "OnPlay", "wait 1");
		Ahead.PowerUps("Magnet");
		UISlider timer = Find<UISlider>("TimerProgress");
		Do("wait 1.5");
		Assert.Contains("[audio] play PowerUp", log.ToString());
		Assert.True(GBL.IS_MAGNET_ON && Runner.magnet[0].activeSelf);
		Assert.Equal(Vector3.one, timer.transform.localScale);
		// The bar falls about 0.1 per second: 0.85 at 1.5 s, then 0.35 at 6.5 s. The magnet is
		// therefore still on at 9.8 s and off by 10.2 s.
		Assert.InRange(timer.sliderValue, 0.83f, 0.87f);
		Do("wait 5");
		Assert.InRange(timer.sliderValue, 0.33f, 0.37f);
		Do("wait 3.3");
		Assert.True(GBL.IS_MAGNET_ON);
		Do("wait 0.4");
		Assert.False(GBL.IS_MAGNET_ON || Runner.magnet[0].activeSelf);
		Assert.Equal(0f, timer.sliderValue);
		Do("wait 1");
		Assert.Equal(Vector3.zero, timer.transform.localScale);
		Assert.True(GBL.POWERUP_USED > 0);
		// A restart resets the power-up use count back to zero.
		Do("OnRestart");
		Assert.Equal(0, GBL.POWERUP_USED);
	}

	[Fact]
	public void BoostDoubleCoinsAndGoldenBootsEachEndOnTheirOwnTime()
	{
		// Distinct durations of 2, 4 and 6 seconds let one pickup show each power-up ending
		// separately.
		Save(t => { t.BoostPowerUpTime = 2; t.DoubleCoinsPowerUpTime = 4; t.GoldenBootsPowerUpTime = 6; });
		Launch();
		Do("OnPlay", "wait 1");
		Ahead.PowerUps("Boost", "DoubleCoin", "GoldenBoots");
		Do("wait 1");
		// Boost raises speed to about 22 and uses the invisible texture. By about 3 s it has ended
		// and speed is back to about 6.
		Assert.InRange(Speed(), 21f, 23f);
		Assert.Same(Runner.invisible, Runner.playerMaterial.mainTexture);
		Assert.True(GBL.IS_INVISIBLE_ON && Runner.goldenShoeL.activeSelf && Runner.goldenShoeR.activeSelf);
		Assert.Equal("2x", Text("ScoreMultiplier"));
		Do("wait 1");
		Assert.InRange(Speed(), 5.5f, 7f);
		Assert.Same(Runner.normal, Runner.playerMaterial.mainTexture);
		Assert.False(GBL.IS_BOOST_ON || GBL.IS_INVISIBLE_ON);
		Assert.Equal("2x", Text("ScoreMultiplier"));
		// At about 4.5 s, double coins (4 s) has ended while golden boots (6 s) lasts until the
		// check at about 6.5 s.
		Do("wait 1.5");
		Assert.Equal("1x", Text("ScoreMultiplier"));
		Assert.True(Runner.goldenShoeL.activeSelf);
		Do("wait 2");
		Assert.False(GBL.IS_GOLDENBOOTS_ON || Runner.goldenShoeL.activeSelf || Runner.goldenShoeR.activeSelf);
	}

	[Fact]
	public void JetpackFliesOverACoinTrailAndLandsWhenItEnds()
	{
		Do("OnTutorialChange", "OnPlay", "wait 1");
		Ahead.PowerUps("JetPack");
		Do("wait 3");
		Assert.InRange(Runner.transform.position.y, 7.5f, 9f);
		// The jetpack flies at about y 8.5, makes the runner invisible and swaps the bag for the
		// jetpack. It also lays a trail of at least 45 coins.
		Assert.True(GBL.IS_JETPACK_ON && GBL.IS_INVISIBLE_ON && Runner.jetPack.activeSelf && !Runner.bag.activeSelf);
		Assert.True(Ahead.TrailCoins() >= 45);
		Do("wait 11.5");
		Assert.InRange(Runner.transform.position.y, 7.5f, 9f);
		// The jetpack ends between 14.5 s and 16 s. The runner lands at y 0 and the trail coins
		// are gone.
		Do("wait 1.5");
		Assert.Equal(0f, Runner.transform.position.y, 2);
		Assert.False(GBL.IS_JETPACK_ON || GBL.IS_INVISIBLE_ON || Runner.jetPack.activeSelf);
		Assert.True(Runner.bag.activeSelf);
		Assert.Equal(0, Ahead.TrailCoins());
	}

	[Fact]
	public void ScoreBoosterAddsFiveAndHeadStartFliesTwentySeconds()
	{
		Save(t => { t.ScoreBoosterCount = 1; t.HeadStartCount = 1; });
		Launch();
		Do("OnPlay");
		Assert.True(Shown("ScoreBoosterButton") && Shown("HeadStartButton"));
		Do("OnScoreBooster");
		// The score booster adds 5 to the base multiplier of 1, giving 6x.
		Assert.Equal("6x", Text("ScoreMultiplier"));
		Assert.False(Shown("ScoreBoosterButton"));
		Do("OnHeadStart", "wait 2");
		Assert.False(Shown("HeadStartButton"));
		Assert.Equal(0, Saved.ScoreBoosterCount + Saved.HeadStartCount);
		Assert.True(GBL.IS_HEAD_START_ON);
		Assert.InRange(Runner.transform.position.y, 7.5f, 9f);
		// Head start flies at about 50 units per second and lays no trail coins. It is still
		// flying at 19.5 s and has landed by 21 s.
		Assert.InRange(Speed(), 49f, 51f);
		Assert.Equal(0, Ahead.TrailCoins());
		Do("wait 17");
		Assert.InRange(Runner.transform.position.y, 7.5f, 9f);
		Do("wait 1.5");
		Assert.Equal(0f, Runner.transform.position.y, 2);
		Assert.False(GBL.IS_HEAD_START_ON || Runner.jetPack.activeSelf);
	}
}
