using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class FacebookTests : Game
{
	/// <summary>
	/// The exact log line printed when the ad dialog opens; Count counts its copies.
	/// </summary>
	const string Alert = "[dialog] alert \"Chase Day\": Double coins all day [Ok] [Cancel]";

	// Me (id 10) with the given score, and friends 11, 12, ... with the given scores.
	void Account(int myScore, params int[] scores)
	{
		// A friend's first name is "F" plus its id, so the ninth score belongs to F19. A friend
		// with no scores field is appended after them.
		string friends = string.Join(",", scores.Select((s, i) => "{\"id\":\"" + (11 + i) + "\",\"first_name\":\"F" + (11 + i) + "\",\"scores\":{\"data\":[{\"score\":" + s + "}]}}"));
		// The apprequests answer names two recipients, 11 and 12, which is what the invite reward
		// counts.
		SignIn("{\"me\":{\"id\":\"10\",\"first_name\":\"Sam\",\"last_name\":\"Thief\",\"scores\":{\"data\":[{\"score\":" + myScore + "}]},"
			+ "\"permissions\":{\"data\":[{\"publish_actions\":1}]}},\"me/friends\":{\"data\":[" + friends + ",{\"id\":\"99\",\"first_name\":\"NoScore\"}]},"
			+ "\"apprequests\":\"fbconnect://success?request=1&to[0]=11&to[1]=12\"}");
	}

	int Count(string text)
	{
		// Escaping makes the text match literally, so brackets and quotes in Alert are not read as
		// pattern syntax.
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	void Until(Func<bool> done)
	{
		// Waits for at most 2000 frames. The 5 ms sleeps give the proxy's background thread real
		// time to answer.
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Host.Frame(1f / 45);
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void FirstConnectGivesCoinsOnceAndListsTheTopTenWithMeInRed()
	{
		Account(30, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10, 20);
		Do("OnFriends");
		Assert.True(Shown("FacebookConnectParent"));
		Do("OnFriendsConnect");
		Assert.Equal(2000, Saved.TotalCoins);
		Assert.Contains("2000 Coins", Text("ErrorPurchase"));
		Assert.Equal("F19", Text("Grid/1FriendRow(Clone)/Name"));
		Assert.Equal("9000", Text("Grid/1FriendRow(Clone)/Score"));
		UILabel me = Find<UILabel>("Grid/10FriendRow(Clone)/Name");
		Assert.Equal("Sam", me.text);
		Assert.Equal(Color.red, me.color);
		Assert.Null(Scene.Find("Grid/11FriendRow(Clone)"));
		Assert.True(Shown("FacebookFriendsListParent"));
		Assert.Equal(2, GBL.FACEBOOK_BEATED_FRIENDS);
		// A second connect and a relaunch must leave the 2000 coins unchanged.
		Do("OnPurchaseExit", "OnFriendsConnect");
		Launch();
		Assert.Equal(2000, Saved.TotalCoins);
		Assert.Equal("F19", Text("Grid/1FriendRow(Clone)/Name"));
	}

	[Fact]
	public void BestScoreIsPostedAtGameOver()
	{
		Account(5, 900);
		// This turns the tutorial off, plays, and swipes left so the run ends in game over, which
		// posts the best score for my id 10.
		Do("OnFriendsConnect", "OnPurchaseExit", "OnMenu", "OnTutorialChange", "OnPlay", "wait 3", "swipe left", "wait 8");
		Assert.True(Shown("GameOverPanel"));
		Assert.Contains("[facebook] post score " + Saved.BestScore + " for 10", log.ToString());
	}

	[Fact]
	public void InviteGivesAHundredCoinsPerInvitedFriend()
	{
		Account(5, 900);
		Do("OnFriendsConnect", "OnPurchaseExit", "Invite");
		// The 2000 from connecting plus 100 for each of the two recipients.
		Assert.Equal(2200, Saved.TotalCoins);
		Assert.Contains("2 Friends Invited", Text("ErrorPurchase"));
	}

	// Fewer than 3 players (me and one friend) count no beaten friends.
	[Fact]
	public void BeatenFriendsNeedThreePlayers()
	{
		Account(30, 10);
		Do("OnFriendsConnect");
		// F11 ranks second under my score of 30, yet is not counted as beaten.
		Assert.Equal("F11", Text("Grid/2FriendRow(Clone)/Name"));
		Assert.Equal(0, GBL.FACEBOOK_BEATED_FRIENDS);
	}

	[Fact]
	public void FriendScoresCheckLogsFailWhaleWhenRefused()
	{
		// The first failure comes from what the scene starts at launch; adding a second checker
		// must log exactly one more.
		Until(() => Count("Fail Whale!") > 0);
		new GameObject("Check").AddComponent<FaceBookResponceTest>();
		Until(() => Count("Fail Whale!") > 1);
		Assert.Equal(2, Count("Fail Whale!"));
	}

	[Fact]
	public void CustomAdPausesTheRunCancelWaitsAgainOkOpensTheLink()
	{
		// No ad by 59 s of play; after 60.1 s it is fetched through the proxy, pauses time and
		// shows the pause panel.
		Do("OnPlay", "wait 59");
		Assert.Equal(0, Count(Alert));
		Do("wait 1.1");
		Until(() => Count(Alert) > 0);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("PausePanel"));
		// After Cancel and Resume, another 59 s pass with no second alert, so the wait starts
		// again.
		Do("alert Cancel", "OnResume", "wait 59");
		Assert.Equal(1, Count(Alert));
		Do("wait 1.1");
		Until(() => Count(Alert) > 1);
		Do("alert Ok");
		// Ok opens the link carried in Game.AdText.
		Assert.Contains("[application] open http://ads.example/chase", log.ToString());
	}
}
