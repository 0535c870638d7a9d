/*
 * Checks upgrade, consumable, mission-skip and avatar purchases against saved coins and the shop
 * labels. SetCoins seeds coins before Launch, and Taps repeats one step. Buying with too few coins
 * opens the InApp panel with a "Sorry" message and spends nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Game
{
	void SetCoins(int coins)
	{
		Save(t => t.TotalCoins = coins);
		Launch();
	}

	void Taps(string line, int n)
	{
		Do(Enumerable.Repeat(line, n).ToArray());
	}

	[Fact]
	public void UpgradeCostsCoinsAndRaisesPriceBarAndTime()
	{
		// With no coins, the first upgrade fails and its price stays 1000.
		Do("OnUpgrades", "OnBoostUpgrade");
		Assert.True(Shown("InApp"));
		Assert.Contains("Sorry", Text("ErrorPurchase"));
		Assert.Equal("1000", Text("BoostValue"));
		Do("OnPurchaseExit");
		// Ten coin taps give 1000, so each tap adds 100.
		Taps("OnCoinPlus", 10);
		Assert.Equal("1000", Text("BgCoins"));
		Do("OnBoostUpgrade");
		Assert.False(Shown("InApp"));
		Assert.Equal("2500", Text("BoostValue"));
		// One of five steps gives a bar of 0.2. The boost then lasts 12 s.
		Assert.Equal(0.2f, Find<UISlider>("BoostSlider").sliderValue, 3);
		Assert.Equal(12f, GBL.BOOST_POWER_UP_TIME);
		Assert.Equal("0", Text("BgCoins"));
		Assert.Equal(0, Saved.TotalCoins);
	}

	[Fact]
	public void ConsumablesAreBoughtAndTenClicksGiveOneOfEach()
	{
		// Buying one of each consumable uses exactly 8000, leaving nothing for a second head
		// start.
		SetCoins(8000);
		Do("OnUpgrades", "OnScoreBoosterPurchase", "OnHeadStartPurchase");
		Assert.Equal("You have : 1", Text("ScoreBoosterCount"));
		Assert.Equal("You have : 1", Text("HeadStartCount"));
		Assert.Equal("0", Text("BgCoins"));
		Do("OnHeadStartPurchase");
		Assert.True(Shown("InApp"));
		Do("OnPurchaseExit");
		// Nine clicks give nothing. The tenth gives one of each, making 2 of each.
		Taps("OnClicker", 9);
		Assert.Equal("You have : 1", Text("ScoreBoosterCount"));
		Do("OnClicker");
		Assert.Equal("You have : 2", Text("ScoreBoosterCount"));
		Assert.Equal("You have : 2", Text("HeadStartCount"));
		Assert.Equal(2, Saved.HeadStartCount);
	}

	// Each upgrade: 1000, 2500, 5000, 10000, 25000, then "Full"; a sixth tap costs nothing.
	[Fact]
	public void EveryUpgradeStepsItsPriceFiveTimesThenIsFull()
	{
		// The five prices sum to 43500 per kind, so each kind is seeded with exactly that amount.
		// After kind k, 43500 × (6 - k) remains.
		SetCoins(7 * 43500);
		Do("OnUpgrades");
		string[] kinds = { "Boost", "Magnet", "Invisible", "DoubleCoins", "PickUpSpawn", "Jetpack", "GoldenBoots" };
		string[] labels = { "BoostValue", "MagnetValue", "InvisibleValue", "DoubleCoinValue", "PickUpSpawnValue", "JetpackValue", "GoldenBootsValue" };
		for (int k = 0; k < kinds.Length; k++)
		{
			foreach (string price in new[] { "1000", "2500", "5000", "10000", "25000" })
			{
				Assert.Equal(price, Text(labels[k]));
				Do("On" + kinds[k] + "Upgrade");
			}
			Assert.Equal("Full", Text(labels[k]));
			Assert.Equal(43500 * (6 - k), Saved.TotalCoins);
			Do("On" + kinds[k] + "Upgrade");
			Assert.Equal(43500 * (6 - k), Saved.TotalCoins);
		}
		Assert.False(Shown("InApp"));
		// Full upgrades give a boost of 20 s, a magnet of 25 s, a jetpack of 30 s and a pickup
		// placement of 550.
		Assert.Equal(20f, GBL.BOOST_POWER_UP_TIME);
		Assert.Equal(25f, GBL.MAGNET_POWER_UP_TIME);
		Assert.Equal(30f, GBL.JETPACK_POWER_UP_TIME);
		Assert.Equal(550, GBL.POWERUP_PLACEMENT);
	}

	// Skipping goal i of set n costs 1000 x (n+1), (n+1.2), (n+1.5); the finished set moves on to n+1.
	[Fact]
	public void MissionSkipPricesFollowTheRunningSet()
	{
		// Clearing stored prefs puts the mission set back at its start, so skip prices begin at
		// set 0.
		PlayerPrefs.DeleteAll();
		SetCoins(4000);
		Do("OnUpgrades");
		Assert.Equal(new[] { "1000", "1200", "1500" }, new[] { Text("Mission1Value"), Text("Mission2Value"), Text("Mission3Value") });
		Do("OnMissionUpgrade Mission2");
		// 4000 - 1200 = 2800. Then 1500 and 1000 more leave 300, and the finished set moves to 1.
		Assert.Equal(2800, Saved.TotalCoins);
		Assert.False(Shown("Mission2Upgrade"));
		Do("OnMissionUpgrade Mission3", "OnMissionUpgrade Mission1");
		Assert.Equal(300, Saved.TotalCoins);
		Assert.Equal(1, GBL.MISSIONS.runningMission);
		// Set 1 prices are 2000, 2200 and 2500, so 300 coins cannot buy a skip and InApp opens.
		Assert.Equal(new[] { "2000", "2200", "2500" }, new[] { Text("Mission1Value"), Text("Mission2Value"), Text("Mission3Value") });
		Do("OnMissionUpgrade Mission1");
		Assert.True(Shown("InApp"));
		Assert.Equal(300, Saved.TotalCoins);
	}

	[Fact]
	public void AvatarArrowsScrollAndFatThiefIsBoughtSavedAndSpawned()
	{
		Do("OnAvatar");
		Assert.False(Shown("Left - Arrow"));
		Assert.True(Shown("Right - Arrow"));
		Taps("ChangeAvatar Right - Arrow", 4);
		// After four right taps the target is -2400, and one left tap gives -1600. The right arrow
		// is hidden at that end.
		Assert.Equal(-2400f, Find<SpringPanel>("ScrollPanel").target.x);
		Do("OnAvatar");
		Assert.True(Shown("Left - Arrow"));
		Assert.False(Shown("Right - Arrow"));
		Do("ChangeAvatar Left - Arrow");
		Assert.Equal(-1600f, Find<SpringPanel>("ScrollPanel").target.x);
		Do("SelectAvatar Avatar2/Button");
		Assert.Contains("Sorry", Text("ErrorPurchase"));
		Assert.Equal("MainThief(Clone)", Runner.name);
		Do("OnPurchaseExit");
		// A hundred taps give 10000, which the fat thief uses up in full. On the next launch the
		// saved avatar is spawned.
		Taps("OnCoinPlus", 100);
		Do("SelectAvatar Avatar2/Button");
		Assert.Equal("Active", Text("Avatar2/Button/Label"));
		Assert.Equal("Select", Text("Avatar1/Button/Label"));
		Assert.Equal("0", Text("BgCoins"));
		Launch();
		Assert.Equal("FatThief(Clone)", Runner.name);
		Assert.True(Saved.IsAvatarFatThiefUnlocked);
	}
}
