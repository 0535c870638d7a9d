/*
 * Checks the core run: distance, time and speed growth, the HUD, lane changes from swipes, raw
 * touches and drags, and pause, resume, restart and menu. Run starts a run 3.5 s in, so movement
 * is settled before inputs are sent. Lanes are checked through the runner's x, which is -1.4, 0 or
 * 1.4.
 */
using UnityEngine;
using Xunit;

public class RunTests : Game
{
	void Run()
	{
		Do("OnTutorialChange");
		Launch();
		Do("OnPlay", "wait 3.5");
	}

	float X { get { return Runner.transform.position.x; } }

	[Fact]
	public void ARunGrowsDistanceTimeSpeedAndShowsTheHudAndConsumables()
	{
		Do("OnUpgrades");
		// Ten clicks give one score booster and one head start, so both buttons appear at the
		// start of the run.
		for (int i = 0; i < 10; i++) Do("OnClicker");
		Assert.Equal(1, Saved.ScoreBoosterCount);
		Assert.Equal(1, Saved.HeadStartCount);
		Do("OnPlay");
		Assert.True(Shown("ScoreBoosterButton") && Shown("HeadStartButton"));
		Do("wait 2");
		float distance = GBL.DISTANCE, speed = GBL.PLAYER_SPEED;
		int time = GBL.TIME;
		Do("wait 2");
		// Over 2 s the distance grows by more than 10 and the time by exactly 2. The consumable
		// buttons are gone by about 5.1 s after play.
		Assert.True(GBL.DISTANCE > distance + 10);
		Assert.Equal(time + 2, GBL.TIME);
		Assert.True(GBL.PLAYER_SPEED > speed);
		Assert.Equal(Mathf.Round(GBL.DISTANCE).ToString(), Text("InGamePanel/Score"));
		Assert.Equal("0", Text("InGamePanel/Coins"));
		Assert.Equal("1x", Text("InGamePanel/ScoreMultiplier"));
		Assert.True(Shown("ScoreBoosterButton"));
		Do("wait 1.1");
		Assert.False(Shown("ScoreBoosterButton") || Shown("HeadStartButton"));
	}

	[Fact]
	public void SwipesChangeLaneJumpRollOverACarAndSlide()
	{
		Run();
		int rolls = GBL.CAR_JUMP, slides = GBL.CENTER_SLIDE;
		Do("swipe up", "swipe left", "wait 0.3");
		Assert.True(Runner.transform.position.y > 1);
		Assert.Equal(-1.4f, X);
		Do("swipe right", "wait 0.3");
		Assert.Equal(0f, X);
		// Finishing the first jump with nothing below does not count a car roll. The car placed 5
		// ahead then does count one.
		Do("wait 1.1");
		Assert.Equal(rolls, GBL.CAR_JUMP);
		SpawnPool vehicles = PoolManager.Pools["Vehicle"];
		vehicles.Spawn(vehicles.prefabs["Car"], Runner.transform.position + new Vector3(0, 0, 5), Quaternion.identity);
		Do("wait 0.1", "swipe up", "wait 1.8");
		Assert.Equal(rolls + 1, GBL.CAR_JUMP);
		Assert.False(GBL.GAME_OVER);
		Do("swipe down");
		Assert.Equal(slides + 1, GBL.CENTER_SLIDE);
		string played = log.ToString();
		Assert.True(played.Contains("play Jump") && played.Contains("play Roll") && played.Contains("play Slide"));
	}

	[Fact]
	public void SwipeTurnsQuickTouchFlicksIntoMoves()
	{
		Run();
		Swipe swipe = new GameObject("RawSwipe").AddComponent<Swipe>();
		swipe.EventReceiver = Runner.gameObject;
		// A 200-pixel sideways move within one frame changes lane.
		Flick(new Vector2(100, 200), new Vector2(300, 210), 1);
		Assert.Equal(1.4f, X);
		Flick(new Vector2(300, 200), new Vector2(100, 190), 1);
		Assert.Equal(0f, X);
		// A 10-pixel move is too short to change lane. A 200-pixel move held over 40 frames is too
		// slow to do so either.
		Flick(new Vector2(100, 200), new Vector2(110, 205), 1);
		Flick(new Vector2(300, 200), new Vector2(100, 200), 40);
		Assert.Equal(0f, X);
		int slides = GBL.TOTAL_SLIDE;
		// An equal down-and-right move of 30 pixels each way is taken as a slide.
		Flick(new Vector2(100, 200), new Vector2(130, 170), 1);
		Assert.Equal(slides + 1, GBL.TOTAL_SLIDE);
	}

	void Flick(Vector2 from, Vector2 to, int frames)
	{
		// A touch begins, the game runs the given number of frames at 45 per second, and the touch
		// ends at the second point.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = from } };
		Host.Run(frames / 45f);
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = to } };
		Do("wait 0.5");
	}

	[Fact]
	public void SideLanesStopAtTheEdgeAndComeBackToTheMiddle()
	{
		Run();
		// Each pair is a swipe and the expected x. Extra swipes past ±1.4 keep the runner at the
		// edge.
		foreach (string[] step in new[] {
			new[] { "left", "-1.4" }, new[] { "left", "-1.4" }, new[] { "right", "0" }, new[] { "right", "1.4" },
			new[] { "right", "1.4" }, new[] { "left", "0" } })
		{
			Do("swipe " + step[0], "wait 0.3");
			// Invariant culture makes "-1.4" parse the same in any locale.
			Assert.Equal(float.Parse(step[1], System.Globalization.CultureInfo.InvariantCulture), X);
		}
	}

	[Fact]
	public void TouchControlTakesOnlyTheFirstLongEnoughDragOfAPress()
	{
		Run();
		GameObject touch = Scene.gm.swipe;
		touch.SendMessage("OnPress", true);
		touch.SendMessage("OnDrag", new Vector2(-100, 0));
		touch.SendMessage("OnDrag", new Vector2(200, 0));
		Do("wait 0.5");
		Assert.Equal(-1.4f, X);
		touch.SendMessage("OnPress", true);
		// A press whose first drag is short produces no move, and its later long drag is ignored.
		touch.SendMessage("OnDrag", new Vector2(15, 5));
		touch.SendMessage("OnDrag", new Vector2(200, 0));
		Do("wait 0.5");
		Assert.Equal(-1.4f, X);
		touch.SendMessage("OnPress", true);
		// A mostly sideways drag of 90 by -60 moves right to 0.
		touch.SendMessage("OnDrag", new Vector2(90, -60));
		Do("wait 0.5");
		Assert.Equal(0f, X);
		// A drag made during game over is not taken as the press's drag. The next drag after game
		// over clears still moves left.
		GBL.GAME_OVER = true;
		touch.SendMessage("OnPress", true);
		touch.SendMessage("OnDrag", new Vector2(-100, 0));
		GBL.GAME_OVER = false;
		touch.SendMessage("OnDrag", new Vector2(-100, 0));
		Do("wait 0.5");
		Assert.Equal(-1.4f, X);
	}

	[Fact]
	public void PauseStopsTimeResumeGoesOnRestartRunsAtOnceAndMenuGoesHome()
	{
		Do("OnPlay", "wait 1", "OnPause");
		Assert.True(Shown("PausePanel"));
		float distance = GBL.DISTANCE;
		int time = GBL.TIME;
		// While paused, distance and time stay fixed and a swipe does not move the runner.
		Do("wait 2", "swipe left");
		Assert.Equal(distance, GBL.DISTANCE);
		Assert.Equal(time, GBL.TIME);
		Do("OnResume", "wait 1");
		Assert.False(Shown("PausePanel"));
		Assert.True(GBL.DISTANCE > distance + 4);
		Assert.Equal(0f, X);
		// A restart builds a new GameManager and the run starts at once, reaching distance 3 to 9
		// after 1 s.
		GameManager before = Scene.gm;
		Do("OnPause", "OnRestart", "wait 1");
		Assert.NotSame(before, Scene.gm);
		Assert.True(Shown("InGamePanel") && !Shown("HomePanel") && !Shown("PausePanel"));
		Assert.True(GBL.IS_PLAYING);
		Assert.InRange(GBL.DISTANCE, 3, 9);
		// Going to the menu restores a time scale of 1 and resets distance to near zero.
		Do("OnPause", "OnMenuPause", "wait 1");
		Assert.True(Shown("HomePanel"));
		Assert.False(Shown("InGamePanel") || Shown("PausePanel"));
		Assert.False(GBL.IS_PLAYING);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GBL.DISTANCE < 2);
		Do("OnPlay", "wait 1", "OnPause", "OnMenuPause", "OnStats");
		Assert.True(Shown("StatsPanel"));
	}
}
