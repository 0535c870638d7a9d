/*
 * Tests mission goals both through real runs and by calling Achieve and Property directly.
 * Progress lives in three PlayerPrefs keys. "CompletedMissions" holds the finished set count,
 * which picks the current set. "CompletedAchievments" holds the comma-joined goals done in that
 * set, and "PropertyState" holds name,value pairs of counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests : Game
{
	/// <summary>
	/// The suffix the pop-up adds after a finished goal's text.
	/// </summary>
	const string Done = "\n\nMission Completed!!!";

	/// <summary>A launch with no goal done.</summary>
	void LaunchFresh(Action<CityRunnerDataTemplate> change)
	{
		// Cleared before Save and Launch so the launch reads an empty goal list.
		PlayerPrefs.SetString("CompletedAchievments", "");
		Save(change);
		Launch();
	}

	[Fact]
	public void GoalsSkippedForCoinsAndOneMetInARunFinishTheSetAndRaiseTheMultiplierAndKeepTheBooster()
	{
		LaunchFresh(t => { t.TotalCoins = 2200; t.ScoreBoosterCount = 1; });
		Do("OnUpgrades", "OnMissionUpgrade Mission1");
		Assert.Equal("Collect 500 Coins", PlayerPrefs.GetString("CompletedAchievments"));
		Do("OnMissionUpgrade Mission2", "OnMenu", "OnPlay", "wait 1", "OnScoreBooster");
		// Skipping the first two goals uses all 2200 coins.
		Assert.Equal(0, Saved.TotalCoins);
		Assert.Equal("6x", Text("ScoreMultiplier"));
		// Collecting a magnet ahead completes the last goal, finishing set 1. That raises the
		// saved multiplier to 2, so the 6x shown with the booster becomes 7x, and the goal list is
		// cleared for the next set.
		Ahead.PowerUps("Magnet");
		Do("wait 1.1");
		Assert.True(GBL.popUp.isPopup);
		Assert.Equal("Mission 1\n\nCollect Any One Power In A Signle Run" + Done, Text("PopUp/MessageLabel"));
		Assert.Equal(2, Saved.ScoreMultiplier);
		Assert.Equal("7x", Text("ScoreMultiplier"));
		Assert.Equal(1, PlayerPrefs.GetInt("CompletedMissions"));
		Assert.Equal("", PlayerPrefs.GetString("CompletedAchievments"));
	}

	[Fact]
	public void CoinsSpentOnASetFinishedInARunDoNotCountForTheNextSet()
	{
		PlayerPrefs.SetInt("CompletedMissions", 1);
		LaunchFresh(t => t.TotalCoins = 4500);
		Do("OnUpgrades", "OnMissionUpgrade Mission1", "OnMissionUpgrade Mission3", "OnMenu", "OnPlay", "wait 1");
		// Set mid-run to meet the one goal that was not skipped. The empty list afterwards shows
		// that nothing was carried into set 3.
		GBL.CAR_JUMP = 25;
		Do("wait 2.1");
		Assert.Equal(2, PlayerPrefs.GetInt("CompletedMissions"));
		Assert.Equal("", PlayerPrefs.GetString("CompletedAchievments"));
	}

	[Fact]
	public void TheNoJumpGoalOfSet12NeedsAScoreOf15000()
	{
		PlayerPrefs.SetInt("CompletedMissions", 11);
		LaunchFresh(t => { });
		Do("OnPlay", "wait 1");
		// Moving to z 1500 leaves the goal open; z 15000 completes it.
		Runner.transform.position = new Vector3(0, 0, 1500);
		Do("wait 1.1");
		Assert.Equal("", PlayerPrefs.GetString("CompletedAchievments"));
		Runner.transform.position = new Vector3(0, 0, 15000);
		Do("wait 1.1");
		Assert.Equal("Score 15000 Points Without Jump In a Single Run", PlayerPrefs.GetString("CompletedAchievments"));
	}

	[Fact]
	public void FinishedGoalsSlideThePopUpInAndOutOneAtATime()
	{
		LaunchFresh(t => { });
		Do("OnPlay", "wait 1");
		Transform popUp = GBL.popUp.transform;
		// These values finish two goals at once. The pop-up shows them one after the other, 3.1 s
		// apart, then slides back out.
		GBL.COINS = 500;
		GBL.POWERUP_USED = 1;
		Do("wait 2.1");
		Assert.True(GBL.popUp.isPopup);
		// y 250 is the shown position; 400 is the hidden one, checked at the end.
		Assert.Equal(250f, popUp.localPosition.y, 1);
		Assert.Equal("Mission 1\n\nCollect 500 Coins" + Done, Text("PopUp/MessageLabel"));
		Do("wait 3.1");
		Assert.True(GBL.popUp.isPopup);
		Assert.Equal("Mission 1\n\nCollect Any One Power In A Signle Run" + Done, Text("PopUp/MessageLabel"));
		Do("wait 4.2");
		Assert.False(GBL.popUp.isPopup);
		Assert.Equal(400f, popUp.localPosition.y, 1);
	}

	[Fact]
	public void CoinsOfACrashedRunCountTowardTheMultiRunGoalAfterTheSceneReloads()
	{
		Do("OnTutorialChange", "OnPlay", "wait 1");
		// Three coins ahead and a car at distance 7 in lane 0 end the run in a crash.
		for (int i = 2; i <= 4; i++) Ahead.Spawn("Coin", "Coin", i);
		Ahead.Spawn("Vehicle", "Car", 7, 0, 0);
		Do("wait 2.5");
		Assert.True(GBL.GAME_OVER);
		int coins = Saved.CoinsCollected;
		Assert.Equal(6, coins);
		// The counter saved at game over is the run's coin count.
		Assert.StartsWith("500Coin," + coins + ",", PlayerPrefs.GetString("PropertyState"));
		Do("OnMenuPause", "wait 0.1");
		// After the menu reloads the scene, the goal needs 500 minus the saved coins, so 494 here.
		Assert.Equal(500 - coins, GBL.MISSIONS.missions[0].props["500Coin"].activationValue);
	}

	[Fact]
	public void PropertyIsActiveComparesItsValueWithEachOperator()
	{
		Property p = new Property("p", 0, ">", 5, Achieve.PropertyType.Coins, true);
		// Each string gives the result for values 4, 5 and 6 against a threshold of 5. "=>" is not
		// a recognised operator and is false for all three.
		string[] ops = { ">", ">=", "<", "<=", "==", "=>" }, expected = { "FFT", "FTT", "TFF", "TTF", "FTF", "FFF" };
		for (int o = 0; o < ops.Length; o++)
			for (int v = 4; v <= 6; v++)
			{
				p.activation = ops[o];
				p.value = v;
				Assert.True(p.isActive() == (expected[o][v - 4] == 'T'), ops[o] + " " + v);
			}
	}

	[Fact]
	public void CheckAchivementIsTrueOnlyWhenEveryNamedGoalIsUnlockedAndSavesEachOnce()
	{
		Achieve a = new Achieve();
		a.AddProperty("coins", 0, ">=", 10, Achieve.PropertyType.Coins, false);
		a.AddProperty("jumps", 0, ">=", 2, Achieve.PropertyType.Jump, false);
		a.AddProperty("slides", 0, ">=", 1, Achieve.PropertyType.Slide, false);
		// Only A and B are checked below. A needs coins, B needs coins and jumps, and C needs
		// slides.
		a.AddAchievement("A", new List<Property> { a.props["coins"] });
		a.AddAchievement("B", new List<Property> { a.props["coins"], a.props["jumps"] });
		a.AddAchievement("C", new List<Property> { a.props["slides"] });
		string[] names = { "A", "B" };
		PlayerPrefs.SetString("CompletedAchievments", "");
		a.SetValue("coins", 10);
		// A is unlocked and saved, but B still lacks jumps, so the check is false.
		Assert.False(a.CheckAchivement(names, 1, Scene.missions));
		Assert.Equal("A", PlayerPrefs.GetString("CompletedAchievments"));
		a.SetValue("jumps", 2);
		Assert.True(a.CheckAchivement(names, 1, Scene.missions));
		// A repeated true check must not add the names to the saved list again.
		Assert.True(a.CheckAchivement(names, 1, Scene.missions));
		Assert.Equal("A,B", PlayerPrefs.GetString("CompletedAchievments"));
		Assert.False(a.achievements["C"].unlocked);
	}

	[Fact]
	public void SavedGoalStateIsTheSavedAmountPlusTheCounterMinusItsBaseline()
	{
		Property coins = GBL.MISSIONS.missions[0].props["500Coin"];
		// Baseline 20: the saved 300 plus a counter of 120 minus 20 gives 400. Points stay at 1000
		// with DISTANCE at 0.
		coins.initialValue = 20;
		PlayerPrefs.SetString("PropertyState", "3000Points,1000,500Coin,300");
		GBL.COINS = 120;
		GBL.DISTANCE = 0;
		GBL.GAME_OVER = true;
		GBL.MISSIONS.SetPropertyStateValue();
		Assert.Equal("500Coin,400,3000Points,1000", PlayerPrefs.GetString("PropertyState"));
		// Saving the state also zeroes the coin counter.
		Assert.Equal(0, GBL.COINS);
		Launch();
		// After relaunch each goal's remaining amount is its target minus the saved value: 500 -
		// 400 = 100 and 3000 - 1000 = 2000.
		Assert.Equal(100, GBL.MISSIONS.missions[0].props["500Coin"].activationValue);
		Assert.Equal(2000, GBL.MISSIONS.missions[0].props["3000Points"].activationValue);
	}
}
