/*
 * Checks how roads are chained, filled and recycled, and how coins are scored, pitched, pulled by
 * the magnet and placed in lanes. The road test steps frames by hand and inspects each new road
 * when it appears. It tracks every road with its items until the road leaves the road list, then
 * checks that all of them were despawned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoadTests : Game
{
	/// <summary>
	/// Filled by Check with one entry per newly seen road: true when that road carries a power-up.
	/// </summary>
	readonly List<bool> powerUps = new List<bool>();

	void Run()
	{
		Do("OnTutorialChange");
		Launch();
		Do("OnPlay", "wait 1");
	}

	[Fact]
	public void RoadsFollowOnAndOldOnesGoWithTheirCoinsVehiclesAndPowerUps()
	{
		// A pickup spawn distance of 60 fixes which roads get a power-up, giving the pattern
		// asserted at the end.
		Save(t => t.PickupSpawnDistance = 60);
		Launch();
		List<Transform> roads = Scene.pmg.roadList;
		Dictionary<Transform, List<Transform>> held = new Dictionary<Transform, List<Transform>> { { roads[0], new List<Transform>() } };
		Transform last = roads[0];
		Do("OnPlay");
		// The loop stops at 7 roads, or after 1800 frames (40 s at 45 frames per second) so it
		// cannot run forever.
		for (int frame = 0; powerUps.Count < 7 && frame < 45 * 40; frame++)
		{
			Transform newest = roads[roads.Count - 1];
			// The first road is checked with distance 0, so it must carry no vehicles. Later roads
			// use the current distance, and vehicles appear only past 5.
			if (newest != last) held[newest] = Check(last, newest, powerUps.Count == 0 ? 0 : GBL.DISTANCE);
			last = newest;
			// Keys are copied with ToList because entries are removed while looping.
			foreach (Transform gone in held.Keys.Where(r => !roads.Contains(r)).ToList())
			{
				NewPathFixture f = gone.GetComponent<NewPathFixture>();
				Assert.False(gone.gameObject.activeSelf);
				Assert.Empty(f.coinList.Concat(f.vehicleList).Concat(f.powerUpList));
				Assert.All(held[gone], item => Assert.False(item.gameObject.activeSelf));
				held.Remove(gone);
			}
			Host.Frame(1f / 45);
		}
		Assert.Equal(new[] { true, false, false, true, false, true, false }, powerUps);
		Assert.False(GBL.GAME_OVER);
	}

	List<Transform> Check(Transform previous, Transform road, float distance)
	{
		NewPathFixture f = road.GetComponent<NewPathFixture>();
		// At most 3 roads exist at once. Each new road starts where the previous road's end marker
		// is and is parented under the Road pool.
		Assert.True(Scene.pmg.roadList.Count <= 3);
		Assert.Equal(previous.GetComponent<NewPathFixture>().end.position.z, road.position.z);
		Assert.Same(PoolManager.Pools["Road"].transform, road.parent);
		Assert.Contains(f.roadName, GBL.ROADS);
		Assert.Equal(4, f.coinList.Count);
		// The 4 coins share one x, and that x is one of the three lanes.
		Assert.All(f.coinList, c => Assert.Equal(f.coinList[0].position.x, c.position.x));
		Assert.Contains(f.coinList[0].position.x, new[] { -1.4f, 0, 1.4f });
		Assert.Equal(distance > 5, f.vehicleList.Count > 0);
		powerUps.Add(f.powerUpList.Count == 1);
		return f.coinList.Concat(f.vehicleList).Concat(f.powerUpList).ToList();
	}

	[Fact]
	public void CoinsAddTwiceTheMultiplierDoubledWithDoubleCoinsAndTheMagnetPullsThem()
	{
		Run();
		GBL.SCORE_MULTIPLIER = 3;
		int coins = GBL.COINS, pulled = GBL.MAGNET_COIN;
		Ahead.Spawn("Coin", "Coin", 3);
		Do("wait 1");
		// Each coin adds twice the multiplier: 3 × 2 = 6. With double coins on, it adds 12,
		// bringing the total to 18.
		Assert.Equal(coins + 6, GBL.COINS);
		Assert.Equal(GBL.COINS.ToString(), Text("InGamePanel/Coins"));
		GBL.IS_DOUBLECOINS_ON = true;
		GBL.DOUBLECOINS_OFF_TIME = Time.time + 5;
		Ahead.Spawn("Coin", "Coin", 3);
		Do("wait 1");
		Assert.Equal(coins + 18, GBL.COINS);
		Assert.Equal("6x", Text("InGamePanel/ScoreMultiplier"));
		GBL.IS_DOUBLECOINS_ON = false;
		Ahead.Spawn("Powerup", "Magnet", 3);
		Do("wait 1");
		Assert.True(GBL.IS_MAGNET_ON);
		// Under the magnet, a coin 6 ahead in the right lane is counted as pulled within 0.2 s and
		// drifts toward the runner's lane.
		Transform coin = Ahead.Spawn("Coin", "Coin", 6, 1.4f);
		Do("wait 0.2");
		Assert.Equal(pulled + 1, GBL.MAGNET_COIN);
		Assert.Equal(coins + 24, GBL.COINS);
		Assert.True(coin.position.x < 1.4f);
	}

	[Fact]
	public void CoinPitchClimbsByHalfWrapsPastSixAndResetsWithinTheWindow()
	{
		Run();
		GBL.COIN_COLLECT_PITCH = 5.5f;
		GBL.COIN_COLLECT_TIME = 0;
		float ahead = 3;
		// Coins are placed at 3, 6, 9, 9.5 and 12.5 ahead. Starting pitch 5.5 plus 0.5 gives 6,
		// then the climb wraps to -1. The close pair at 9 and 9.5 yields -0.5 then -1.
		foreach (float gap in new[] { 0, 3, 3, 0.5f, 3 }) Ahead.Spawn("Coin", "Coin", ahead += gap);
		Do("wait 2.5");
		// The regex pulls the pitch value from each "play Coin" log line, in play order.
		string[] pitches = Regex.Matches(log.ToString(), @"play Coin \(.*pitch (\S+)\)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "6", "-1", "-0.5", "-1", "-0.5" }, pitches);
	}

	[Fact]
	public void RoadCoinsComeInAnyOfTheThreeLanes()
	{
		Do("OnTutorialChange");
		Launch();
		HashSet<float> lanes = new HashSet<float>();
		for (int i = 0; i < 20; i++)
		{
			// Each call adds a road. The third road's coin lane is recorded until all three lanes
			// have been seen.
			Scene.pmg.AllocatePath();
			lanes.Add(Scene.pmg.roadList[2].GetComponent<NewPathFixture>().coinList[0].position.x);
		}
		Assert.Equal(new[] { -1.4f, 0, 1.4f }, lanes.OrderBy(x => x));
	}

	[Fact]
	public void JetPackCoinsKeepToTheLanesWithACoinBetweenEveryHalfLane()
	{
		SpawnPool pool = PoolManager.Pools["Coin"];
		// A trail started at z 100 with 15 begins 20 units on, at z 120, and lies at y 8.5.
		Scene.pmg.PlaceJetPackCoins(new Vector3(0, 0, 100), 15);
		List<Vector3> trail = pool.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.position).OrderBy(p => p.z).ToList();
		Assert.True(trail.Count >= 45);
		Assert.Equal(120f, trail[0].z, 3);
		for (int i = 0; i < trail.Count; i++)
		{
			Assert.Equal(8.5f, trail[i].y);
			// Every x must be on the 0.7 half-lane grid between -1.4 and 1.4. Neighbouring coins
			// may differ by at most one step, with 0.71 allowing for float error.
			Assert.Contains(Mathf.Round(trail[i].x / 0.7f) * 0.7f, new[] { -1.4f, -0.7f, 0, 0.7f, 1.4f });
			Assert.Equal(Mathf.Round(trail[i].x / 0.7f) * 0.7f, trail[i].x, 4);
			if (i > 0) Assert.True(Mathf.Abs(trail[i].x - trail[i - 1].x) < 0.71f, "coin " + i + " jumps from " + trail[i - 1].x + " to " + trail[i].x);
		}
	}
}
