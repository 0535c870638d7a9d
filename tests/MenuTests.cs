/*
 * Presses home-menu buttons through Do and checks labels, panels and saved values. Settings and
 * stats are checked across a relaunch, and the mission display is driven by the PlayerPrefs keys
 * written before a Launch().
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void SettingsFlipAndStayFlippedAfterANewLaunch()
	{
		Do("OnSettings");
		Assert.True(Shown("SettingPanel"));
		Assert.Equal("Music On", Text("MusicLabel"));
		Assert.Equal("Sound On", Text("SoundLabel"));
		Assert.Equal("Tutorial On", Text("TutLabel"));
		// All three settings start on; each button flips one, and the relaunch proves that the
		// flips were saved.
		Do("OnMusicChange", "OnSoundChange", "OnTutorialChange");
		Launch();
		Do("OnSettings");
		Assert.Equal("Music Off", Text("MusicLabel"));
		Assert.Equal("Sound Off", Text("SoundLabel"));
		Assert.Equal("Tutorial Off", Text("TutLabel"));
		Assert.True(Shown("MusicDisabled") && Shown("SoundDisabled") && Shown("TutDisabled"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(GBL.IS_TUTORIAL_ON);
		Do("OnMusicChange");
		Assert.Equal("Music On", Text("MusicLabel"));
		// A single flip is saved at once, with no relaunch needed.
		Assert.True(Saved.MusicValue);
		Do("OnMenu");
		Assert.True(Shown("HomePanel"));
		Assert.False(Shown("SettingPanel"));
	}

	[Fact]
	public void StatsShowBestAndLifetime()
	{
		// Save marks the player past the tutorial. The labels list best score, distance and coins,
		// then lifetime distance and coins, each separated by a blank line.
		Save(t => { t.BestScore = 420; t.LongestDistance = 380; t.HighestCoins = 40; t.LifetimeDistance = 900; t.LifetimeCoins = 95; });
		Launch();
		Do("OnStats");
		Assert.Equal("420\n\n380\n\n40", Text("BestRunInfo"));
		Assert.Equal("900\n\n95", Text("LifetimeInfo"));
	}

	[Fact]
	public void MissionsShowTheSetItsGoalsAndChecks()
	{
		// A stored count of 1 shows set 2 with multiplier 3. Only the goal named in the completed
		// list gets its check mark.
		PlayerPrefs.SetInt("CompletedMissions", 1);
		PlayerPrefs.SetString("CompletedAchievments", "Roll Over 25 Cars");
		Launch();
		Do("OnMissions");
		Assert.Equal("Task Set : 2", Text("MissionSetLabel"));
		Assert.Equal("3", Text("MissionsPanel/Multiplier"));
		Assert.Equal("Collect 250 Coins In a Single Run", Text("Mission1Label"));
		Assert.Equal("Roll Over 25 Cars", Text("Mission2Label"));
		Assert.Equal("Score 7500 Points", Text("Mission3Label"));
		Assert.False(Shown("Mission1Check"));
		Assert.True(Shown("Mission2Check"));
		Assert.False(Shown("Mission3Check"));
	}

	[Fact]
	public void ExitAndQuitEndTheLoop()
	{
		foreach (string button in new[] { "OnExit", "OnQuit" })
		{
			// Reset before each button, so the second press must set the flag by itself.
			Host.quitRequested = false;
			Do(button);
			Assert.True(Host.quitRequested);
		}
		// The number of pieces minus one is the number of quit lines, which must be two.
		Assert.Equal(2, log.ToString().Split("[application] quit").Length - 1);
	}

	[Fact]
	public void FirstRunIsATutorialThatEndsReadyAndSavesItOff()
	{
		Do("OnPlay");
		Assert.True(Shown("TutorialInfo"));
		Assert.StartsWith("Swipe", Text("TutorialInfo"));
		Assert.False(Shown("TutorialSprite"));
		TweenPosition arrow = Find<TweenPosition>("TutorialSprite");
		List<Vector3> arrows = new List<Vector3>();
		// Takes up to 80 half-second waits (40 s). It records the arrow target whenever the sprite
		// is shown and its target differs from the last one recorded, so a target repeated in a
		// row is kept once.
		for (int i = 0; i < 80 && !Text("TutorialInfo").Contains("You're Ready"); i++)
		{
			Do("wait 0.5");
			if (Shown("TutorialSprite") && (arrows.Count == 0 || arrows[arrows.Count - 1] != arrow.to)) arrows.Add(arrow.to);
		}
		Assert.Equal(new[] { new Vector3(-300, 110, 0), new Vector3(300, 110, 0), new Vector3(0, 400, 0), new Vector3(0, 110, 0) }, arrows.GetRange(0, 4));
		Assert.True(Shown("TutorialInfo"));
		Assert.Equal("[ffff00]You're Ready[-]", Text("TutorialInfo"));
		// The tutorial flag must be off both in memory and in the saved file.
		Assert.False(GBL.IS_TUTORIAL_ON);
		Assert.False(Saved.IsTutorialOn);
		Do("wait 1");
		Assert.False(Shown("TutorialSprite"));
		string[] names = Scene.pmg.roadList.ConvertAll(r => r.GetComponent<NewPathFixture>().roadName).ToArray();
		// The run begins on two tutorial roads, then switches to normal ones without ending the
		// run.
		Assert.Equal(new[] { "TutRoad3", "TutRoad3" }, names[..2]);
		Assert.DoesNotContain("Tut", names[2]);
		Assert.False(GBL.GAME_OVER);
	}
}
