/*
 * Plays scripted runs into barriers, pits, trucks and vehicles, and checks how a run ends or
 * survives. Each test drives the game through named steps and timed waits, then reads the shared
 * game state, the shown panels, the audio log and the saved record. The state is seeded with Save
 * before Launch, so end-of-run totals can be checked as seed plus run.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests : Game
{
	[Fact]
	public void JumpOverABarrierThenAPitFallShowsTheSequenceThenTheGameOverPanelAndSavesTheRun()
	{
		// Seeded totals make the results checkable: 100 coins + 2 = 102, 50 + 2 = 52, and distance
		// 1000 plus this run. The best score of 10 is low enough that this run beats it.
		Save(t => { t.TotalCoins = 100; t.LifetimeCoins = 50; t.LifetimeDistance = 1000; t.BestScore = 10; });
		Launch();
		Do("OnPlay");
		// A single coin placed in the left lane, 4 units ahead, is picked up after the left swipe.
		// At multiplier 1 a coin adds 2, which is why the run records 2 coins.
		Ahead.Spawn("Coin", "Coin", 4, -1.4f);
		// The first jump clears a barrier. After the second jump the run must end by a pit fall,
		// as the audio check below shows.
		Do("swipe left", "wait 0.4", "swipe up", "wait 1.8", "swipe up", "wait 1");
		Assert.Equal(1, GBL.BARRIERES_JUMP);
		// The pit fall first plays the game-over sequence with the police siren, while the panel
		// stays hidden.
		Do("wait 4.5");
		Assert.True(GBL.GAME_OVER && Shown("GameOverSequence"));
		Assert.True(Find<Animation>("GameOverSequence/Police").IsPlaying("Siren"));
		Assert.Contains("[audio] play PitFall", log.ToString());
		Assert.Contains("[audio] play PoliceSiren", log.ToString());
		Assert.False(Shown("GameOverPanel"));
		// Another 2.2 seconds later the sequence gives way to the panel, and the siren animation
		// has stopped by then.
		Do("wait 2.2");
		Assert.True(Shown("GameOverPanel"));
		Assert.False(Find<Animation>("GameOverSequence/Police").IsPlaying("Siren"));
		CityRunnerDataTemplate saved = Saved;
		Assert.InRange(saved.DistanceTravelled, 46, 48);
		Assert.Equal(2, saved.CoinsCollected);
		// Score is distance plus coins, e.g. 47 + 2 = 49, and it replaces the seeded best of 10.
		Assert.Equal(saved.DistanceTravelled + 2, saved.GameScore);
		Assert.Equal(saved.GameScore, saved.BestScore);
		Assert.Equal(102, saved.TotalCoins);
		Assert.Equal(52, saved.LifetimeCoins);
		Assert.Equal(1000 + saved.DistanceTravelled, saved.LifetimeDistance);
		Assert.Equal(saved.GameScore.ToString(), Text("ScoreGm"));
		Assert.Equal("2", Text("InfoGm"));
		Assert.Equal("102", Text("GmCoins"));
	}

	[Fact]
	public void TruckCountsASlideUnderItAndThrowsARunnerWhoIsNotSliding()
	{
		// The right swipe and jump clear a drainage, which sets up the truck that follows.
		Do("OnTutorialChange", "OnPlay", "swipe right", "wait 0.4", "swipe up", "wait 1.8");
		Assert.Equal(1, GBL.DRAINAGE_JUMP);
		// During the slide the camera drops to y 0. Half a second after the slide is counted it is
		// back at y 5.
		Do("swipe down", "wait 0.5");
		Assert.Equal(0f, Scene.gm.camera.transform.position.y, 1);
		Do("wait 0.5");
		Assert.Equal(1, GBL.TRUCK_SLIDE);
		Assert.False(GBL.GAME_OVER);
		Do("wait 0.5");
		Assert.Equal(5f, Scene.gm.camera.transform.position.y, 1);
		// Jumping instead of sliding at the next truck ends the run without counting a second
		// slide.
		Do("wait 3", "swipe up", "wait 2.5");
		Assert.True(GBL.GAME_OVER);
		Assert.Equal(1, GBL.TRUCK_SLIDE);
		Assert.Contains("[audio] play CarHit", log.ToString());
		// A truck hit swaps the CharacterController for a Rigidbody, so the runner is thrown by
		// physics. Unlike the pit fall, it goes straight to the panel with no sequence.
		Assert.Null(Runner.GetComponent<CharacterController>());
		Assert.NotNull(Runner.GetComponent<Rigidbody>());
		Assert.True(Shown("GameOverPanel"));
		Assert.False(Shown("GameOverSequence"));
	}

	[Fact]
	public void ShieldTakesOneHitThenAVehicleThrowsTheRunner()
	{
		Do("OnTutorialChange", "OnPlay", "wait 1");
		// A trigger box with a SHIELD PowerUpHit, placed 1 unit up and 1 unit ahead of the runner,
		// acts as the pickup.
		GameObject shield = new GameObject("Shield");
		shield.transform.position = Runner.transform.position + new Vector3(0, 1, 1);
		shield.AddComponent<BoxCollider>().isTrigger = true;
		shield.AddComponent<PowerUpHit>().powerUpType = PowerUpHit.PowerUpType.SHIELD;
		Do("wait 0.2");
		Assert.True(GBL.IS_SHIELD_ON);
		// The first vehicle, in the middle lane at ground height, uses up the shield instead of
		// ending the run.
		Ahead.Spawn("Vehicle", "Sedan", 4, 0, 0);
		Do("wait 1.5");
		Assert.False(GBL.GAME_OVER || GBL.IS_SHIELD_ON);
		// The bus is driven by its animation. Once the runner is thrown, that animation is no
		// longer playing.
		Animation drive = Ahead.Spawn("Vehicle", "Bus", 4, 0, 0).GetComponent<Animation>();
		drive.Play();
		Do("wait 1.5");
		Assert.True(GBL.GAME_OVER && Shown("GameOverPanel"));
		Assert.NotNull(Runner.GetComponent<Rigidbody>());
		Assert.False(drive.isPlaying);
	}

	[Fact]
	public void InvisibleTurnsObstacleCollidersOffUntilItEnds()
	{
		// A 3-second invisibility ends between 1.5 s after pickup (still on) and 3.5 s after
		// pickup (off).
		Save(t => t.InvisiblePowerUpTime = 3);
		Launch();
		Do("OnPlay", "wait 1");
		Ahead.PowerUps("Invisible");
		Do("wait 0.5");
		Assert.Same(Runner.invisible, Runner.playerMaterial.mainTexture);
		// Every OnOff box collider on every road is switched off, so the van spawned next cannot
		// hit the runner.
		Assert.All(Scene.pmg.roadList, r => Assert.All(r.GetComponentsInChildren<OnOff>(), o => Assert.False(o.GetComponent<BoxCollider>().enabled)));
		Ahead.Spawn("Vehicle", "Van", 3, 0, 0);
		Do("wait 1");
		Assert.False(GBL.GAME_OVER);
		Do("wait 2");
		Assert.False(GBL.IS_INVISIBLE_ON);
		Assert.Same(Runner.normal, Runner.playerMaterial.mainTexture);
		Assert.All(Scene.pmg.roadList, r => Assert.All(r.GetComponentsInChildren<OnOff>(), o => Assert.True(o.GetComponent<BoxCollider>().enabled)));
	}
}
