/*
 * Runs the menus, the run and the end of a run for one runner scene. It loads a saved record
 * through a JSON helper, copies its values into static GBL fields that gameplay code reads, and
 * writes the record back after purchases, toggles and finished runs. Awake resets that state and
 * spawns the saved avatar, Start picks the first panel from GBL flags that outlive a scene reload,
 * and Update calls GameOver once when GBL.GAME_OVER turns true. Button handlers switch panels and
 * spend coins on upgrades, mission skips and avatars, while Facebook events log in, fetch scores
 * and fill a top-ten friends list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;

public class GameManager : MonoBehaviour {
    //Global Vars
    public bool keyShowAdd;

    public GameObject camera, mission, homePanel;
    /// <summary>
    /// One menu figure per avatar; SetActiveThief shows the one whose GameObject name equals
    /// GBL.curentPlayer and hides the rest.
    /// </summary>
    public GameObject[] UI_Thieves;
    /// <summary>
    /// The menu figure currently shown, assigned only by SetActiveThief; OnMenu, OnSettings,
    /// OnMissions and OnStats use it, so SetAvatar in Awake must have matched a figure first.
    /// </summary>
    private GameObject uiThief;
    public GameObject lbButton, buttonExit;
    public GameObject backgroundPanel;
    public UILabel bgCoins;
    public UIPanel fadePanel;

    public GameObject gameOverPanel;
    public UILabel scoreGm, infoGm, gmCoins;
    /// <summary>
    /// Game-over counterparts of UI_Thieves, picked by the same name match when GameOver runs.
    /// </summary>
    public GameObject[] UI_GameOver_Thieves;
    public GameObject fbBenifits;
    public GameObject gameOverFacebook, scorer;

    public GameObject friendsPanel, facebookConnectParent, facebookFriendsListParent;
    /// <summary>
    /// Rows built by PopulateFriends; all are destroyed and rebuilt on every refresh so the list
    /// never holds stale entries.
    /// </summary>
    private List<GameObject> friendsUIList = new List<GameObject>();

    public GameObject inGamePanel;
    public UILabel score, coins, scoreMultiplier;
    public GameObject scoreBoosterButton, headStartButton, swipe;

    public GameObject settingPanel;
    public UILabel musicLabel;
    public GameObject musicDisabled;
    public UILabel soundLabel;
    public GameObject soundDisabled;
    public UILabel tutLabel;
    public GameObject tutDisabled;

    public GameObject missionsPanel;
    public UILabel missionSetLabel;
    public UILabel mission1Label;
    public GameObject mission1Check;
    public UILabel mission2Label;
    public GameObject mission2Check;
    public UILabel mission3Label;
    public GameObject mission3Check;
    public UILabel multiplier;

    public GameObject upgradePanel, doubleCoinsParent;
    public UITable upgradeTable;
    public GameObject mission1Upgrade;
    public UILabel mission1LabelUpgrade;
    public UILabel mission1Value;
    public GameObject mission2Upgrade;
    public UILabel mission2LabelUpgrade;
    public UILabel mission2Value;
    public GameObject mission3Upgrade;
    public UILabel mission3LabelUpgrade;
    public UILabel mission3Value;
    public GameObject avatarPanel;
    public UILabel boostValue;
    public UISlider boostSlider;
    public UILabel invisibleValue;
    public UISlider invisibleSlider;
    public UILabel magnetValue;
    public UISlider magnetSlider;
    public UILabel doubleCoinValue;
    public UISlider doubleCoinSlider;
    public UILabel pickUpSpawnValue;
    public UISlider pickUpSpawnSlider;
    public UILabel jetpackValue;
    public UISlider jetpackSlider;
    public UILabel goldenBootsValue;
    public UISlider goldenBootsSlider;
    public UILabel headStartCount;
    public UILabel scoreBoosterCount;

    /// <summary>
    /// Price just paid for an upgrade, captured before the price is raised so that SetUpgradesInfo
    /// records what was spent, not the next price.
    /// </summary>
    private int upgradeVal;

    public GameObject inApp;
    public GameObject inAppIOS;
    public UILabel purchaseDoubleCoins;
    public UILabel purchase25000;
    public UILabel purchase50000;
    public UILabel purchase100000;
    public UILabel errorPurchase;

    public GameObject adPanel;

    public GameObject statsPanel;
    public UILabel bestRunInfo;
    public UILabel lifetimeInfo;

    public GameObject pausePanel;

    public UISlider timerProgress;

    public GameObject friendListPrefab;

    public GameObject highScoreSprite;

    public TouchControl touchControl;

    public PopUp popUp;

    //Avatar
    public GameObject[] avatars;
    /// <summary>
    /// Avatar entry last applied by SetAvatar; its button is re-enabled when another avatar is
    /// chosen.
    /// </summary>
    private GameObject currentAvatar;
    /// <summary>
    /// Name of the applied avatar; SetAvatar compares against it to skip re-spawning when the same
    /// avatar is chosen again.
    /// </summary>
    public string currentAvatarString;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject ScrollPanel;

    /// <summary>
    /// Player instance spawned from the "Players" pool by InitPlayer, despawned before a new one is
    /// spawned.
    /// </summary>
    Transform player;
    public NewPlayerTest playerScript;
    private FollowSmooth followSmooth;

    /// <summary>
    /// Latch so GameOver runs once per run even though Update sees GBL.GAME_OVER on every later
    /// frame.
    /// </summary>
    private bool gameToggle;

    /// <summary>
    /// In-memory copy of the saved record; ResetData, OnPlay and SetData replace it with a fresh
    /// read, so changes must be written with WriteJsonData before those run or they are lost.
    /// </summary>
    private CityRunnerDataTemplate gameTemplate;
    private JsonFxCityRunner json;

    /// <summary>
    /// Child named "Grid" under the friends list, found once in Awake and used as the parent for
    /// friend rows.
    /// </summary>
    private GameObject friendsGrid;
    public GameObject errorConnection;

    private TweenScale timerProgressTweenScale;
    public GameObject gameOverSequence;

    //Leaderboard
    public string leaderBoardID;
    /// <summary>
    /// Set from the permissions in the Graph "me" reply; false leads GraphMeRequest to ask for
    /// publish permission.
    /// </summary>
    public static bool isPublishAuthorised = false;
    /// <summary>
    /// Click counter for OnClicker, cleared each time the upgrades panel opens.
    /// </summary>
    private int clicks;

    /// <summary>
    /// True while a login was started from the benefits panel, so sessionOpenedEvent knows to
    /// restore the game-over screen and open the friends view.
    /// </summary>
    private bool isFBConnectedFromFBbenefits;

    //Debug
    public bool isDebugFriends;

    /// <summary>
    /// Becomes true once the Graph "me" request succeeds; sessionOpenEventCoroutine shows the
    /// progress dialog only while it is still false.
    /// </summary>
    private bool isFreidnsConnected;

    /// <summary>
    /// Set only by sessionOpenedEvent; gates score posting in SetData and which panel
    /// OnFBBenifitOpen shows.
    /// </summary>
    private bool isFBConnected;

    public TweenPosition tutorialSprite;
    public UILabel tutorialInfo;

    /// <summary>
    /// Link taken from the fourth field of the network reply in RequestAdd, opened when the alert's
    /// Ok button is pressed.
    /// </summary>
    private string addUrl;
    private void Awake()
    {
        // Frame-rate cap by core count: four or more cores get 60, two or three get 45, a single
        // core gets 30.
        if (SystemInfo.processorCount >= 4)
        {
            Application.targetFrameRate = 60;
        }
        else if (SystemInfo.processorCount > 1)
        {
            Application.targetFrameRate = 45;
        }
        else
        {
            Application.targetFrameRate = 30;
        }

        // Both helpers must exist before ResetData, which reads the saved record through json and
        // replaces this blank template.
        json = new JsonFxCityRunner();
        gameTemplate = new CityRunnerDataTemplate();

        // The connect flag is stored as the text "true" or "false" and read with bool.Parse in
        // Start, OnFriends, Login and sessionOpenedEvent, so it is seeded with "false" on first
        // launch.
        if (!PlayerPrefs.HasKey("FacebookConnect"))
        {
            PlayerPrefs.SetString("FacebookConnect", "false");
        }

        friendsGrid = facebookFriendsListParent.transform.FindChild("Grid").gameObject;
        timerProgressTweenScale = timerProgress.GetComponent<TweenScale>();

        // ResetData must run before SetAvatar because it loads GBL.curentPlayer from the saved
        // record.
        ResetData();

        // Clearing both makes SetAvatar treat the saved avatar as a change, so it spawns the
        // player and marks its button Active.
        currentAvatar = null;
        currentAvatarString = null;
        SetAvatar(GBL.curentPlayer);
		
		// The timed network alert starts only when the inspector flag is on and no alert has yet
		// been accepted; GBL.IS_SHOW_ADD is set when Ok is pressed.
		if(keyShowAdd && !GBL.IS_SHOW_ADD){
			StartCoroutine("ShowCustomAdd");
		}
    }
	
    #region FB Methods
    /// <summary>
    /// Public list that Start scores with GetFBBeatedFriends when no Facebook session is open.
    /// </summary>
    public List<FacebookUser> users = new List<FacebookUser>();

    /// <summary>
    /// Friends that have a score plus the player, sorted by score from high to low; feeds the
    /// friends list and the beaten-friends count.
    /// </summary>
    private List<FacebookUser> facebookFriends = new List<FacebookUser>();
    /// <summary>
    /// The logged-in player, filled by GraphMeRequest; score holds the last known posted score and
    /// SetData posts only when the best score exceeds it.
    /// </summary>
    private FacebookUser me = new FacebookUser(string.Empty, string.Empty, string.Empty, string.Empty, 0);

    private string appId = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// Read from an environment variable with a text fallback, and sent with appId to fetch an app
    /// access token.
    /// </summary>
    private string appSecret = System.Environment.GetEnvironmentVariable("CITYRUNNER_FACEBOOK_APP_SECRET") ?? "YOUR_FACEBOOK_APP_SECRET";

    /// <summary>
    /// Token stored by the callback in GetAccessToken.
    /// </summary>
    private string appAccessToken = string.Empty;
    #endregion

    /// <summary>
    /// Counts entries the player is not below: with fewer than three entries it returns 0;
    /// otherwise it splits the player's score from the others and returns Count minus the player's
    /// rank. Example: player 500 with others 800, 300 and 100 gives rank 2 and 4 - 2 = 2 beaten.
    /// Ties count as beaten, since only strictly higher scores lower the rank; if the player's id
    /// is absent, the player's score is taken as 0.
    /// </summary>
    private int GetFBBeatedFriends(List<FacebookUser> users)
    {
        int rank = 0;

        if (users.Count < 3)
        {
            return 0;
        }

        List<int> friendsScoreValues = new List<int>();
        int meScore = 0;

        foreach (FacebookUser user in users)
        {
            if (user.id != me.id)
            {
                friendsScoreValues.Add(user.score);
            }
            else
            {
                meScore = user.score;
            }
        }

        rank = users.Count - GetFBRank(friendsScoreValues, meScore);
        return rank;
    }

    /// <summary>
    /// One-based rank where only strictly higher scores push the player down, so tied players share
    /// the better rank. Example: scores 800, 300, 100 against 500 give rank 2.
    /// </summary>
    private int GetFBRank(List<int> userScores, int userScore)
    {
        int rank = 1;

        foreach (int score in userScores)
        {
            if (score > userScore)
            {
                rank += 1;
            }
        }

        return rank;
    }
    /// <summary>
    /// Clears the per-run power-up and movement counters and the run's coin count back to zero.
    /// </summary>
    private void ResetGlobalPowerValues()
    {
        GBL.ACHIEVED_BOOST_POWER = 0;
        GBL.ACHIEVED_GOLDENBOOTS_POWER = 0;
        GBL.ACHIEVED_MAGNETS_POWER = 0;
        GBL.ACHIEVED_SHIELD_POWER = 0;
        GBL.ACHIEVED_INVISIBLE_POWER = 0;
        GBL.ACHIEVED_JETPACK_POWER = 0;
        GBL.ACHIEVED_DOUBLECOINS_POWER = 0;
        GBL.COINS = 0;
        GBL.TOTAL_JUMPS = 0;
        GBL.TOTAL_SLIDE = 0;
    }
    /// <summary>
    /// Subscribes to pickup, Facebook and Android alert events; OnDisable removes the same handlers
    /// so these static events stop calling into a manager destroyed by a scene reload.
    /// </summary>
    private void OnEnable()
    {
        PowerUpHit.onPowerUpPickup += OnPowerUpPickup;

        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
        FacebookManager.dialogFailedEvent += dialogFailedEvent;
        FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
        FacebookManager.restRequestCompletedEvent += restRequestCompletedEvent;
        FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
        FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
        FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
    }
    private void OnDisable()
    {
        PowerUpHit.onPowerUpPickup -= OnPowerUpPickup;

        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedEvent;
        FacebookManager.dialogFailedEvent -= dialogFailedEvent;
        FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
        FacebookManager.restRequestCompletedEvent -= restRequestCompletedEvent;
        FacebookManager.restRequestFailedEvent -= restRequestFailedEvent;
        FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
    }
    /// <summary>
    /// Registers this manager in GBL, applies audio settings, clears run flags and hides the
    /// gameplay camera and swipe input until a run starts.
    /// </summary>
    private void Start()
    {
        GBL.GAME_MANAGER = this;
        AudioController.Play("Intro");
        SetMusic();
        GBL.GAME_OVER = false;
        GBL.IS_PLAYING = false;
        gameToggle = false;
        swipe.SetActive(false);
        camera.SetActive(false);

        // Flags set before the last reload choose the first screen: a restart starts a run at
        // once, a Facebook game-over returns to the friends view, anything else shows home. Each
        // flag is cleared so it acts only once.
        if (GBL.IS_RESTARTED)
        {
            GBL.IS_RESTARTED = false;
            OnPlay();
        }
        else if (GBL.IS_GAMEOVER_FACEBOOK)
        {
            GBL.IS_GAMEOVER_FACEBOOK = false;
            OnFriends();
        }
        else
        {
            OnHome();
        }

        // A connection made in an earlier session only initialises the SDK here;
        // sessionOpenedEvent does the rest when the session opens.
        if (bool.Parse(PlayerPrefs.GetString("FacebookConnect")))
        {
            Init();
        }

        // Without an open session the beaten count comes from the public users list, which
        // GetFBBeatedFriends scores as 0 when it holds fewer than three entries.
        if (!isFBConnected)
        {
            GBL.FACEBOOK_BEATED_FRIENDS = GetFBBeatedFriends(users);

        }
    }

    private void Update()
    {
        // In the first frame GAME_OVER is seen, GameOver runs and the HUD is skipped; afterwards
        // the latch sends every frame to the HUD branch again.
        if (GBL.GAME_OVER && !gameToggle)
        {
            GameOver();
            gameToggle = true;
        }
        else
        {
            // Shows distance rounded to whole units; after SetData this same field holds the final
            // game score.
            score.text = Mathf.Round(GBL.DISTANCE).ToString();
            coins.text = GBL.COINS.ToString();
            if (GBL.IS_DOUBLECOINS_ON)
            {
                // Double coins doubles the shown multiplier only, for example a multiplier of 3
                // shows as "6x".
                scoreMultiplier.text = (GBL.SCORE_MULTIPLIER * 2).ToString() + "x";
            }
            else
            {
                scoreMultiplier.text = GBL.SCORE_MULTIPLIER.ToString() + "x";
            }
        }
    }

    #region Panel Changers
    /// <summary>
    /// Back button: when upgrades or the friends view were opened from the game-over screen, it
    /// returns there instead of rebuilding the home screen.
    /// </summary>
    void OnHome()
    {
        if (GBL.IS_UPGRADES)
        {
            gameOverPanel.SetActive(true);
            upgradePanel.SetActive(false);
            backgroundPanel.SetActive(false);

        }
        else if (GBL.IS_GAMEOVER_FACEBOOK)
        {
            gameOverPanel.SetActive(true);
            friendsPanel.SetActive(false);
        }
        else
        {
            homePanel.SetActive(true);
            buttonExit.SetActive(true);
            avatarPanel.SetActive(false);
            backgroundPanel.SetActive(false);
            fadePanel.gameObject.SetActive(false);
            inGamePanel.SetActive(false);
            settingPanel.SetActive(false);
            missionsPanel.SetActive(false);
            upgradePanel.SetActive(false);
            gameOverPanel.SetActive(false);
            statsPanel.SetActive(false);
            pausePanel.SetActive(false);
            friendsPanel.SetActive(false);
            highScoreSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Returns from a sub-panel to home, shows the menu figure again and refreshes the coin total.
    /// </summary>
    void OnMenu()
    {
        homePanel.SetActive(true);
        uiThief.SetActive(true);
        settingPanel.SetActive(false);
        missionsPanel.SetActive(false);
        upgradePanel.SetActive(false);
        friendsPanel.SetActive(false);
        statsPanel.SetActive(false);
        backgroundPanel.SetActive(false);
        bgCoins.text = gameTemplate.TotalCoins.ToString();
    }

    void OnExit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Shows only the figure named like the current player and keeps it in uiThief; if no name
    /// matches, uiThief keeps its previous value.
    /// </summary>
    void SetActiveThief(GameObject[] Thieves)
    {
        foreach (GameObject thief in Thieves)
        {
            if (thief.name == GBL.curentPlayer)
            {
                thief.SetActive(true);
                uiThief = thief;
            }
            else
            {
                thief.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Marks the friends view as opened from game over so OnHome and Start return to it.
    /// </summary>
    void OnGameOverFacebook()
    {
        GBL.IS_GAMEOVER_FACEBOOK = true;
        OnFriends();
    }

    /// <summary>
    /// Chooses what the friends panel shows from the saved connect flag, not from the live session:
    /// a connect prompt if never connected, otherwise the list when the device reports reachability
    /// or an error panel when it does not.
    /// </summary>
    void OnFriends()
    {
        homePanel.SetActive(false);
        gameOverPanel.SetActive(false);
        if (!bool.Parse(PlayerPrefs.GetString("FacebookConnect")))
        {
            facebookConnectParent.SetActive(true);

            if (facebookFriendsListParent.activeSelf)
                facebookFriendsListParent.SetActive(false);
        }
        else
        {
            highScoreSprite.SetActive(true);

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                facebookFriendsListParent.SetActive(true);
                errorConnection.SetActive(false);
            }
            else
            {
                facebookFriendsListParent.SetActive(false);
                errorConnection.SetActive(true);
            }

            if (facebookConnectParent.activeSelf)
                facebookConnectParent.SetActive(false);
        }
        friendsPanel.SetActive(true);
    }
    /// <summary>
    /// Reloading scene 0 runs Awake again, and ResetData there sets Time.timeScale back to 1 after
    /// OnPause set it to 0.
    /// </summary>
    void OnMenuPause()
    {
        Application.LoadLevel(0);
    }

    void OnSettings()
    {
        uiThief.SetActive(false);
        settingPanel.SetActive(true);
        SetMusic();
    }

    void OnLeaderBoard()
    {


    }

    void OnMissions()
    {
        uiThief.SetActive(false);
        missionsPanel.SetActive(true);
        SetMissions();
    }

    /// <summary>
    /// Shows the mission set after the completed ones: with 0 sets completed the label reads "Task
    /// Set : 1" and the multiplier label reads 2. The saved count indexes GBL.MISSIONS.missions, so
    /// it must stay below the number of sets.
    /// </summary>
    void SetMissions()
    {
        int completedSets = 0;
        if (PlayerPrefs.HasKey("CompletedMissions"))
        {
            completedSets = PlayerPrefs.GetInt("CompletedMissions");
        }
        missionSetLabel.text = "Task Set : " + (completedSets + 1);
        multiplier.text = (completedSets + 2).ToString();

        int count = 0;
        // Achievements fill slots in dictionary order: the first goes to slot 1, the second to
        // slot 2, and the third and any later ones all go to slot 3.
        foreach (Achievement achived in GBL.MISSIONS.missions[completedSets].achievements.Values)
        {
            GameObject mission;
            if (count == 0)
            {
                mission = mission1Check;
                mission1Label.text = achived.name;
            }
            else if (count == 1)
            {
                mission = mission2Check;
                mission2Label.text = achived.name;
            }
            else
            {
                mission = mission3Check;
                mission3Label.text = achived.name;
            }
            if (achived.unlocked)
            {
                mission.SetActive(true);
            }
            else
            {
                mission.SetActive(false);
            }
            count++;
        }
    }

    /// <summary>
    /// Applies the three saved toggles: music mutes only the two named music items, sound sets the
    /// global listener volume (which also silences music), and the tutorial toggle changes only its
    /// label.
    /// </summary>
    void SetMusic()
    {

        if (gameTemplate.MusicValue)
        {
            musicLabel.text = "Music On";
            musicDisabled.SetActive(false);
            AudioController.GetAudioItem("BgInGame").Volume = 1;
            AudioController.GetAudioItem("Intro").Volume = 1;
        }
        else
        {
            musicLabel.text = "Music Off";
            musicDisabled.SetActive(true);
            AudioController.GetAudioItem("BgInGame").Volume = 0;
            AudioController.GetAudioItem("Intro").Volume = 0;
        }

        if (gameTemplate.SoundValue)
        {
            soundLabel.text = "Sound On";
            soundDisabled.SetActive(false);
            AudioListener.volume = 1;
        }
        else
        {
            soundLabel.text = "Sound Off";
            soundDisabled.SetActive(true);
            AudioListener.volume = 0;
        }

        if (gameTemplate.IsTutorialOn)
        {
            tutLabel.text = "Tutorial On";
            tutDisabled.SetActive(false);
        }
        else
        {
            tutLabel.text = "Tutorial Off";
            tutDisabled.SetActive(true);
        }
    }

    #endregion

    #region Upgrades
    /// <summary>
    /// Opens the upgrades screen and redraws prices and mission rows; the game-over panel is hidden
    /// when the screen was reached from it.
    /// </summary>
    void OnUpgrades()
    {
        homePanel.SetActive(false);
        upgradePanel.SetActive(true);
        backgroundPanel.SetActive(true);
        SetUpgradesInfo();
        SetMissionState();
        if (GBL.IS_UPGRADES)
        {
            gameOverPanel.SetActive(false);
        }
        clicks = 0;
    }


    /// <summary>
    /// Adds 100 coins, saves, and refreshes both coin labels.
    /// </summary>
    void OnCoinPlus()
    {
        gameTemplate.TotalCoins += 100;
        json.WriteJsonData(gameTemplate);
        gmCoins.text = gameTemplate.TotalCoins.ToString();
        bgCoins.text = gameTemplate.TotalCoins.ToString();

    }

    /// <summary>
    /// Every tenth click grants one score booster and one head start, saves, and redraws the
    /// counts; the counter restarts at 0.
    /// </summary>
    void OnClicker()
    {
        clicks++;
        if (clicks >= 10)
        {
            clicks = 0;
            gameTemplate.ScoreBoosterCount += 1;
            gameTemplate.HeadStartCount += 1;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo();
        }
    }
    /// <summary>
    /// Marks the upgrades screen as opened from game over so OnHome goes back there.
    /// </summary>
    void OnUpgradesGameOver()
    {
        GBL.IS_UPGRADES = true;
        OnUpgrades();
    }

    /// <summary>
    /// For the running mission set, each locked achievement gets a skip row priced by slot: 1000 ×
    /// (set + 1), 1000 × (set + 1.2) and 1000 × (set + 1.5). Example: set 0 gives 1000, 1200 and
    /// 1500; set 2 gives 3000, 3200 and 3500. Rows show the dictionary key, while SetMissions shows
    /// the achievement name.
    /// </summary>
    void SetMissionState()
    {
        bool finished = true;
        string[] keyArray = new string[GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements.Keys.Count];
        GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements.Keys.CopyTo(keyArray, 0);
        for (int i = 0; i < keyArray.Length; i++)
        {
            if (i == 0)
            {
                if (GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[i]].unlocked)
                {
                    mission1Upgrade.SetActive(false);
                }
                else
                {
                    mission1LabelUpgrade.text = keyArray[i];
                    mission1Value.text = "" + (1000 * (GBL.MISSIONS.runningMission + 1));
                    mission1Upgrade.SetActive(true);
                    finished = false;
                }
            }
            else if (i == 1)
            {
                if (GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[i]].unlocked)
                {
                    mission2Upgrade.SetActive(false);
                }
                else
                {
                    mission2LabelUpgrade.text = keyArray[i];
                    mission2Value.text = "" + (1000 * (GBL.MISSIONS.runningMission + 1.2f));
                    mission2Upgrade.SetActive(true);
                    finished = false;
                }
            }
            else
            {
                if (GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[i]].unlocked)
                {
                    mission3Upgrade.SetActive(false);
                }
                else
                {
                    mission3LabelUpgrade.text = keyArray[i];
                    mission3Value.text = "" + (1000 * (GBL.MISSIONS.runningMission + 1.5f));
                    mission3Upgrade.SetActive(true);
                    finished = false;
                }
            }
        }

        // When every achievement in the set is unlocked, the set is finished: saved progress
        // strings are cleared, spending resets, the score multiplier grows by one and the record
        // is saved.
        if (finished)
        {
            PlayerPrefs.SetString("PropertyState", string.Empty);

            // Pre-increment so the saved completed count equals the new running set index.
            PlayerPrefs.SetInt("CompletedMissions", ++GBL.MISSIONS.runningMission);
            PlayerPrefs.SetString("CompletedAchievments", string.Empty);
            gameTemplate.SpendNew = 0;
            gameTemplate.ScoreMultiplier += 1;
            GBL.SCORE_MULTIPLIER = gameTemplate.ScoreMultiplier;
            GBL.COIN_SPEND = 0;
            json.WriteJsonData(gameTemplate);
            // Redraws the next set; this repeats while sets are already complete, and needs a next
            // set to exist in GBL.MISSIONS.missions.
            SetMissionState();
        }

        bgCoins.text = "" + gameTemplate.TotalCoins;
        // Repositions the table so rows hidden above close their gaps.
        upgradeTable.Reposition();
    }

    /// <summary>
    /// Adds to the spend total for the current mission set, mirrors it into GBL.COIN_SPEND and
    /// saves; SetMissionState resets it when a set finishes.
    /// </summary>
    void SetSpendCoinsValue(int upgradeValue)
    {
        gameTemplate.SpendNew += upgradeValue;
        GBL.COIN_SPEND = gameTemplate.SpendNew;
        json.WriteJsonData(gameTemplate);
    }

    /// <summary>
    /// Redraws upgrade sliders, prices and consumable counts from the record; a purchase passes
    /// true and the price paid so the spend total is recorded first.
    /// </summary>
    void SetUpgradesInfo(bool isUpgraded = false, int upgradeValue = 0)
    {
        if (isUpgraded)
        {
            SetSpendCoinsValue(upgradeValue);
        }
        boostSlider.sliderValue = gameTemplate.BoostSliderValue;
        magnetSlider.sliderValue = gameTemplate.MagnetSliderValue;
        invisibleSlider.sliderValue = gameTemplate.InvisibleSliderValue;
        doubleCoinSlider.sliderValue = gameTemplate.DoubleCoinsSliderValue;
        pickUpSpawnSlider.sliderValue = gameTemplate.PickupSpawnSliderValue;
        jetpackSlider.sliderValue = gameTemplate.JetpackSliderValue;
        goldenBootsSlider.sliderValue = gameTemplate.GoldenBootsSliderValue;
        headStartCount.text = "You have : " + gameTemplate.HeadStartCount;
        scoreBoosterCount.text = "You have : " + gameTemplate.ScoreBoosterCount;

        // Each level adds 0.2 to a slider, so after five levels it reaches 1 and the price label
        // reads "Full".
        if (boostSlider.sliderValue < 1f)
        {
            boostValue.text = "" + gameTemplate.BoostUpgradeValue;
        }
        else
        {
            boostValue.text = "Full";
        }

        if (magnetSlider.sliderValue < 1f)
        {
            magnetValue.text = "" + gameTemplate.MagnetUpgradeValue;
        }
        else
        {
            magnetValue.text = "Full";
        }

        if (invisibleSlider.sliderValue < 1f)
        {
            invisibleValue.text = "" + gameTemplate.InvisibleUpgradeValue;
        }
        else
        {
            invisibleValue.text = "Full";
        }

        if (doubleCoinSlider.sliderValue < 1f)
        {
            doubleCoinValue.text = "" + gameTemplate.DoubleCoinsUpgradeValue;
        }
        else
        {
            doubleCoinValue.text = "Full";
        }

        if (pickUpSpawnSlider.sliderValue < 1f)
        {
            pickUpSpawnValue.text = "" + gameTemplate.PickupSpawnUpgradeValue;
        }
        else
        {
            pickUpSpawnValue.text = "Full";
        }

        if (jetpackSlider.sliderValue < 1f)
        {
            jetpackValue.text = "" + gameTemplate.JetpackUpgradeValue;
        }
        else
        {
            jetpackValue.text = "Full";
        }

        if (goldenBootsSlider.sliderValue < 1f)
        {
            goldenBootsValue.text = "" + gameTemplate.GoldenBootsUpgradeValue;
        }
        else
        {
            goldenBootsValue.text = "Full";
        }
        bgCoins.text = gameTemplate.TotalCoins.ToString();
    }

    /// <summary>
    /// Best-run lines come from the snapshot SetData takes when a new best score is set; lifetime
    /// lines are running totals.
    /// </summary>
    void OnStats()
    {
        statsPanel.SetActive(true);
        uiThief.SetActive(false);
        bestRunInfo.text = "" + gameTemplate.BestScore + "\n\n" + gameTemplate.LongestDistance + "\n\n" + gameTemplate.HighestCoins;
        lifetimeInfo.text = "" + gameTemplate.LifetimeDistance + "\n\n" + gameTemplate.LifetimeCoins;
    }

    /// <summary>
    /// Flips the music setting, saves, and reapplies all audio settings.
    /// </summary>
    void OnMusicChange()
    {
        if (gameTemplate.MusicValue)
        {
            gameTemplate.MusicValue = false;
        }
        else
        {
            gameTemplate.MusicValue = true;
        }
        json.WriteJsonData(gameTemplate);
        SetMusic();
    }

    void OnTutorialChange()
    {
        if (gameTemplate.IsTutorialOn)
        {
            gameTemplate.IsTutorialOn = false;
        }
        else
        {
            gameTemplate.IsTutorialOn = true;
        }
        // Mirrored into GBL so the next OnPlay uses it without waiting for a reload.
        GBL.IS_TUTORIAL_ON = gameTemplate.IsTutorialOn;
        json.WriteJsonData(gameTemplate);
        SetMusic();
    }

    void OnSoundChange()
    {
        if (gameTemplate.SoundValue)
        {
            gameTemplate.SoundValue = false;
        }
        else
        {
            gameTemplate.SoundValue = true;
        }
        json.WriteJsonData(gameTemplate);
        SetMusic();
    }
    /// <summary>
    /// Shows the store panel with a not-enough-coins message; every coin check below that fails
    /// ends here.
    /// </summary>
    void OnPurchase(int purchaseValue)
    {
        inApp.SetActive(true);
        errorPurchase.text = "[ee0000]Sorry!!! \n\nYou Don't Have Enough Coins Yet.[-]";
    }

    void OnPurchaseClick(GameObject btn)
    {
    }

    #region PurchaseBenefits
    /// <summary>
    /// Shows the same not-enough-coins panel.
    /// </summary>
    void OnDoubleCoinPurchase()
    {
        OnPurchase(0);
    }

    void OnPurchaseExit()
    {
        inApp.SetActive(false);
    }
	
    void OnIOSPurchaseExit()
    {
        inAppIOS.SetActive(false);
    }

    /// <summary>
    /// Buys one boost level if the slider is below 1 and coins cover the price. The price then
    /// climbs: under 1001 adds 1500, under 2501 adds 2500, under 5001 adds 5000, under 25000 adds
    /// 15000, otherwise it stays. From 1000 that gives 2500, 5000, 10000, then 25000 for the fifth
    /// level. Boost time grows by 2 per level, where the other timed upgrades add 3.
    /// </summary>
    void OnBoostUpgrade()
    {
        if (gameTemplate.BoostSliderValue < 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.BoostUpgradeValue)
            {
                OnPurchase(gameTemplate.BoostUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.BoostUpgradeValue;
            // Captured before the price rises so the spend record gets the amount actually paid.
            upgradeVal = gameTemplate.BoostUpgradeValue;
            gameTemplate.BoostSliderValue += 0.2f;
            if (gameTemplate.BoostUpgradeValue < 1001)
            {
                gameTemplate.BoostUpgradeValue += 1500;
            }
            else if (gameTemplate.BoostUpgradeValue < 2501)
            {
                gameTemplate.BoostUpgradeValue += 2500;
            }
            else if (gameTemplate.BoostUpgradeValue < 5001)
            {
                gameTemplate.BoostUpgradeValue += 5000;
            }
            else if (gameTemplate.BoostUpgradeValue < 25000)
            {
                gameTemplate.BoostUpgradeValue += 15000;
            }
            gameTemplate.BoostPowerUpTime += 2;
            GBL.BOOST_POWER_UP_TIME = gameTemplate.BoostPowerUpTime;

            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder as boost; each level adds 3 to magnet time and mirrors it
    /// into GBL.
    /// </summary>
    void OnMagnetUpgrade()
    {
        if (gameTemplate.MagnetSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.MagnetUpgradeValue)
            {
                OnPurchase(gameTemplate.MagnetUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.MagnetUpgradeValue;
            upgradeVal = gameTemplate.MagnetUpgradeValue;
            gameTemplate.MagnetSliderValue += 0.2f;
            if (gameTemplate.MagnetUpgradeValue < 1001)
            {
                gameTemplate.MagnetUpgradeValue += 1500;
            }
            else if (gameTemplate.MagnetUpgradeValue < 2501)
            {
                gameTemplate.MagnetUpgradeValue += 2500;
            }
            else if (gameTemplate.MagnetUpgradeValue < 5001)
            {
                gameTemplate.MagnetUpgradeValue += 5000;
            }
            else if (gameTemplate.MagnetUpgradeValue < 25000)
            {
                gameTemplate.MagnetUpgradeValue += 15000;
            }
            gameTemplate.MagnetPowerUpTime += 3;
            GBL.MAGNET_POWER_UP_TIME = gameTemplate.MagnetPowerUpTime;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder; each level adds 3 to invisibility time.
    /// </summary>
    void OnInvisibleUpgrade()
    {
        if (gameTemplate.InvisibleSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.InvisibleUpgradeValue)
            {
                OnPurchase(gameTemplate.InvisibleUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.InvisibleUpgradeValue;
            upgradeVal = gameTemplate.InvisibleUpgradeValue;
            gameTemplate.InvisibleSliderValue += 0.2f;
            if (gameTemplate.InvisibleUpgradeValue < 1001)
            {
                gameTemplate.InvisibleUpgradeValue += 1500;
            }
            else if (gameTemplate.InvisibleUpgradeValue < 2501)
            {
                gameTemplate.InvisibleUpgradeValue += 2500;
            }
            else if (gameTemplate.InvisibleUpgradeValue < 5001)
            {
                gameTemplate.InvisibleUpgradeValue += 5000;
            }
            else if (gameTemplate.InvisibleUpgradeValue < 25000)
            {
                gameTemplate.InvisibleUpgradeValue += 15000;
            }
            gameTemplate.InvisiblePowerUpTime += 3;
            GBL.INVISIBLE_POWER_UP_TIME = gameTemplate.InvisiblePowerUpTime;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder; each level adds 3 to double-coins time.
    /// </summary>
    void OnDoubleCoinsUpgrade()
    {
        if (gameTemplate.DoubleCoinsSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.DoubleCoinsUpgradeValue)
            {
                OnPurchase(gameTemplate.DoubleCoinsUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.DoubleCoinsUpgradeValue;
            upgradeVal = gameTemplate.DoubleCoinsUpgradeValue;
            gameTemplate.DoubleCoinsSliderValue += 0.2f;
            if (gameTemplate.DoubleCoinsUpgradeValue < 1001)
            {
                gameTemplate.DoubleCoinsUpgradeValue += 1500;
            }
            else if (gameTemplate.DoubleCoinsUpgradeValue < 2501)
            {
                gameTemplate.DoubleCoinsUpgradeValue += 2500;
            }
            else if (gameTemplate.DoubleCoinsUpgradeValue < 5001)
            {
                gameTemplate.DoubleCoinsUpgradeValue += 5000;
            }
            else if (gameTemplate.DoubleCoinsUpgradeValue < 25000)
            {
                gameTemplate.DoubleCoinsUpgradeValue += 15000;
            }
            gameTemplate.DoubleCoinsPowerUpTime += 3;
            GBL.DOUBLECOINS_POWER_UP_TIME = gameTemplate.DoubleCoinsPowerUpTime;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder; each level lowers the pickup spawn distance by 50, which is
    /// copied to GBL.POWERUP_PLACEMENT so pickups come more often.
    /// </summary>
    void OnPickUpSpawnUpgrade()
    {
        if (gameTemplate.PickupSpawnSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.PickupSpawnUpgradeValue)
            {
                OnPurchase(gameTemplate.PickupSpawnUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.PickupSpawnUpgradeValue;
            upgradeVal = gameTemplate.PickupSpawnUpgradeValue;
            gameTemplate.PickupSpawnSliderValue += 0.2f;
            if (gameTemplate.PickupSpawnUpgradeValue < 1001)
            {
                gameTemplate.PickupSpawnUpgradeValue += 1500;
            }
            else if (gameTemplate.PickupSpawnUpgradeValue < 2501)
            {
                gameTemplate.PickupSpawnUpgradeValue += 2500;
            }
            else if (gameTemplate.PickupSpawnUpgradeValue < 5001)
            {
                gameTemplate.PickupSpawnUpgradeValue += 5000;
            }
            else if (gameTemplate.PickupSpawnUpgradeValue < 25000)
            {
                gameTemplate.PickupSpawnUpgradeValue += 15000;
            }
            gameTemplate.PickupSpawnDistance -= 50;
            GBL.POWERUP_PLACEMENT = gameTemplate.PickupSpawnDistance;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder; each level adds 3 to jetpack time.
    /// </summary>
    void OnJetpackUpgrade()
    {
        if (gameTemplate.JetpackSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.JetpackUpgradeValue)
            {
                OnPurchase(gameTemplate.JetpackUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.JetpackUpgradeValue;
            upgradeVal = gameTemplate.JetpackUpgradeValue;
            gameTemplate.JetpackSliderValue += 0.2f;
            if (gameTemplate.JetpackUpgradeValue < 1001)
            {
                gameTemplate.JetpackUpgradeValue += 1500;
            }
            else if (gameTemplate.JetpackUpgradeValue < 2501)
            {
                gameTemplate.JetpackUpgradeValue += 2500;
            }
            else if (gameTemplate.JetpackUpgradeValue < 5001)
            {
                gameTemplate.JetpackUpgradeValue += 5000;
            }
            else if (gameTemplate.JetpackUpgradeValue < 25000)
            {
                gameTemplate.JetpackUpgradeValue += 15000;
            }
            gameTemplate.JetpackPowerUpTime += 3;
            GBL.JETPACK_POWER_UP_TIME = gameTemplate.JetpackPowerUpTime;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Same purchase and price ladder; each level adds 3 to golden boots time.
    /// </summary>
    void OnGoldenBootsUpgrade()
    {
        if (gameTemplate.GoldenBootsSliderValue != 1f)
        {
            if (gameTemplate.TotalCoins < gameTemplate.GoldenBootsUpgradeValue)
            {
                OnPurchase(gameTemplate.GoldenBootsUpgradeValue);
                return;
            }
            gameTemplate.TotalCoins -= gameTemplate.GoldenBootsUpgradeValue;
            upgradeVal = gameTemplate.GoldenBootsUpgradeValue;
            gameTemplate.GoldenBootsSliderValue += 0.2f;
            if (gameTemplate.GoldenBootsUpgradeValue < 1001)
            {
                gameTemplate.GoldenBootsUpgradeValue += 1500;
            }
            else if (gameTemplate.GoldenBootsUpgradeValue < 2501)
            {
                gameTemplate.GoldenBootsUpgradeValue += 2500;
            }
            else if (gameTemplate.GoldenBootsUpgradeValue < 5001)
            {
                gameTemplate.GoldenBootsUpgradeValue += 5000;
            }
            else if (gameTemplate.GoldenBootsUpgradeValue < 25000)
            {
                gameTemplate.GoldenBootsUpgradeValue += 15000;
            }
            gameTemplate.GoldenBootsPowerUpTime += 3;
            GBL.GOLDENBOOTS_POWER_UP_TIME = gameTemplate.GoldenBootsPowerUpTime;
            json.WriteJsonData(gameTemplate);
            SetUpgradesInfo(true, upgradeVal);
        }
    }

    /// <summary>
    /// Buys one score booster for a fixed 3000 coins; GBL.SCORE_BOOSTER counts purchases and
    /// ResetData clears it.
    /// </summary>
    void OnScoreBoosterPurchase()
    {
        if (gameTemplate.TotalCoins < 3000)
        {
            OnPurchase(3000);
            return;
        }
        gameTemplate.TotalCoins -= 3000;
        gameTemplate.ScoreBoosterCount += 1;
        json.WriteJsonData(gameTemplate);
        GBL.SCORE_BOOSTER += 1;
        SetUpgradesInfo(true, 3000);
    }

    /// <summary>
    /// Buys one head start for a fixed 5000 coins; GBL.MAGIC_START counts purchases and ResetData
    /// clears it.
    /// </summary>
    void OnHeadStartPurchase()
    {
        if (gameTemplate.TotalCoins < 5000)
        {
            OnPurchase(5000);
            return;
        }
        gameTemplate.TotalCoins -= 5000;
        gameTemplate.HeadStartCount += 1;
        json.WriteJsonData(gameTemplate);
        SetUpgradesInfo(true, 5000);
        GBL.MAGIC_START += 1;
    }
    #endregion
    #endregion

    /// <summary>
    /// Spends one booster and adds 5 to the multiplier for this run only, since ResetData reloads
    /// GBL.SCORE_MULTIPLIER from the record; hiding the button limits it to one use per run.
    /// </summary>
    void OnScoreBooster()
    {
        gameTemplate.ScoreBoosterCount -= 1;
        json.WriteJsonData(gameTemplate);
        scoreBoosterButton.SetActive(false);
        GBL.SCORE_MULTIPLIER += 5;
    }

    /// <summary>
    /// Spends one head start, counts it for achievements and starts the player's head start.
    /// </summary>
    void OnHeadStart()
    {
        gameTemplate.HeadStartCount -= 1;
        GBL.ACHIEVED_HEAD_START_POWER += 1;
        json.WriteJsonData(gameTemplate);
        headStartButton.SetActive(false);
        playerScript.HeadStart();
    }

    /// <summary>
    /// Skips one achievement of the running set for coins, with the slot taken from the button's
    /// name. Prices match SetMissionState; slots 2 and 3 compare against the float price and charge
    /// it rounded, for example set 1, slot 2 costs 2200. The unlocked achievement's name is added
    /// to the saved list and SetMissionState redraws, finishing the set if it was the last.
    /// </summary>
    void OnMissionUpgrade(GameObject button)
    {
        string achievementsDone = string.Empty;

        string[] keyArray = new string[GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements.Keys.Count];
        GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements.Keys.CopyTo(keyArray, 0);

        if (button.name == "Mission1")
        {
            if (gameTemplate.TotalCoins < (1000 * (GBL.MISSIONS.runningMission + 1)))
            {
                OnPurchase((1000 * (GBL.MISSIONS.runningMission + 1)));
                return;
            }
            achievementsDone = GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[0]].name;
            GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[0]].unlocked = true;
            gameTemplate.TotalCoins -= (1000 * (GBL.MISSIONS.runningMission + 1));
            SetSpendCoinsValue((1000 * (GBL.MISSIONS.runningMission + 1)));
        }
        else if (button.name == "Mission2")
        {
            if (gameTemplate.TotalCoins < (1000f * (GBL.MISSIONS.runningMission + 1.2f)))
            {
                OnPurchase((Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.2f))));
                return;
            }
            achievementsDone = GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[1]].name;
            GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[1]].unlocked = true;
            gameTemplate.TotalCoins -= (Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.2f)));
            SetSpendCoinsValue((Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.2f))));
        }
        else
        {
            if (gameTemplate.TotalCoins < (1000f * (GBL.MISSIONS.runningMission + 1.5f)))
            {
                OnPurchase((Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.5f))));
                return;
            }
            achievementsDone = GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[2]].name;
            GBL.MISSIONS.missions[GBL.MISSIONS.runningMission].achievements[keyArray[2]].unlocked = true;
            gameTemplate.TotalCoins -= (Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.5f)));
            SetSpendCoinsValue((Mathf.RoundToInt(1000f * (GBL.MISSIONS.runningMission + 1.5f))));
        }

        // A comma is added only when the saved list is non-empty, so "A" followed by "B" becomes
        // "A,B" with no leading comma.
        if (PlayerPrefs.HasKey("CompletedAchievments") && PlayerPrefs.GetString("CompletedAchievments") != string.Empty)
        {
            achievementsDone = PlayerPrefs.GetString("CompletedAchievments") + "," + achievementsDone;
        }
        PlayerPrefs.SetString("CompletedAchievments", achievementsDone);
        json.WriteJsonData(gameTemplate);
        SetMissionState();
    }

    /// <summary>
    /// Fades the overlay from opaque to clear over about two seconds (0.5 per second) and then
    /// hides it; it uses scaled time, so it stalls while paused.
    /// </summary>
    IEnumerator FadeIn()
    {
        fadePanel.gameObject.SetActive(true);
        float i = 0.0f;
        float rate = 0.5f;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            fadePanel.alpha = Mathf.Lerp(1f, 0f, i);
            yield return 0;
        }
        fadePanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts a run: rereads the record, switches music, starts the player, shows the gameplay
    /// camera and HUD, and offers each owned consumable button for five seconds.
    /// </summary>
    void OnPlay()
    {
        GBL.IS_PLAYING = true;
        gameTemplate = json.ReadJsonData();

        StartCoroutine(FadeIn());
        AudioController.Stop("Intro");
        AudioController.Play("BgInGame", 0.5f);
        playerScript.StartRunning();
        camera.SetActive(true);
        swipe.SetActive(true);
        inGamePanel.SetActive(true);
        homePanel.SetActive(false);
        backgroundPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        if (gameTemplate.HeadStartCount > 0)
        {
            // Started by name with one argument, the string form of StartCoroutine.
            StartCoroutine("SingleUsePowerUpDisplay", headStartButton);
        }

        if (gameTemplate.ScoreBoosterCount > 0)
        {
            StartCoroutine("SingleUsePowerUpDisplay", scoreBoosterButton);
        }
        if (GBL.IS_TUTORIAL_ON == true)
        {
            // Swipe instructions appear only while the tutorial is on.
            StartCoroutine(ShowInstructions("Swipe\n\n[ffff00]Left [-]     to move Left,  \n\n[ffff00]Right [-]    to move Right,\n\n[ffff00]Up   [-]      to Jump &       \n\n[ffff00]Down   [-] to Slide           "));
        }
    }

    /// <summary>
    /// Shows a consumable button for five seconds and then hides it if it was not already used;
    /// WaitForSeconds uses scaled time, so a pause lengthens the window.
    /// </summary>
    IEnumerator SingleUsePowerUpDisplay(GameObject powerUp)
    {
        powerUp.SetActive(true);
        yield return new WaitForSeconds(5f);
        if (powerUp.activeSelf)
        {
            powerUp.SetActive(false);
        }
    }

    /// <summary>
    /// A time scale of 0 halts scaled-time movement, physics and the coroutine waits used here
    /// until OnResume sets it back to 1.
    /// </summary>
    void OnPause()
    {
        Time.timeScale = 0;
        AudioController.PauseAll();
        pausePanel.SetActive(true);
        swipe.SetActive(false);
    }

    void OnResume()
    {
        pausePanel.SetActive(false);
        // Music is restarted with Play after PauseAll.
        AudioController.Play("BgInGame", 0.5f);
        swipe.SetActive(true);
        Time.timeScale = 1f;
    }

    void OnAdClick()
    {
        Application.OpenURL("http://www.publisher.example/redirectcpi.html");
    }
    /// <summary>
    /// The static restart flag outlives the reload, so Start in the new scene clears it and calls
    /// OnPlay.
    /// </summary>
    void OnRestart()
    {
        GBL.IS_RESTARTED = true;
        Application.LoadLevel(0);
    }

    #region Avatars
    /// <summary>
    /// Opens the avatar screen and relabels buttons: each unlocked avatar reads "Active" if current
    /// or "Select" otherwise. Locked avatars keep their existing label, and the first avatar keeps
    /// the "Active" set by SetAvatar when it is current.
    /// </summary>
    void OnAvatar()
    {
        SetArrow();
        homePanel.SetActive(false);
        backgroundPanel.SetActive(true);
        avatarPanel.SetActive(true);
        GameObject btn;
        if (GBL.curentPlayer != "MainThief")
        {
            // Avatar order is fixed: index 0 MainThief, 1 FatThief, 2 ThinThief, 3 ThinGirlThief,
            // matching SetAvatar.
            btn = avatars[0].transform.FindChild("Button").gameObject;
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Select";
        }
        if (gameTemplate.IsAvatarFatThiefUnlocked)
        {
            btn = avatars[1].transform.FindChild("Button").gameObject;
            if (GBL.curentPlayer == "FatThief")
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Active";
            }
            else
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Select";
            }
        }
        if (gameTemplate.IsAvatarThinThiefUnlocked)
        {
            btn = avatars[2].transform.FindChild("Button").gameObject;
            if (GBL.curentPlayer == "ThinThief")
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Active";
            }
            else
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Select";
            }
        }
        if (gameTemplate.IsAvatarThinGirlThiefUnlocked)
        {
            btn = avatars[3].transform.FindChild("Button").gameObject;
            if (GBL.curentPlayer == "ThinGirlThief")
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Active";
            }
            else
            {
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Select";
            }
        }
        bgCoins.text = gameTemplate.TotalCoins.ToString();
    }

    /// <summary>
    /// Pages the avatar scroller by 800 units: the left arrow moves the target by +800, anything
    /// else by -800. Clamping to -2400..0 keeps four pages at 0, -800, -1600 and -2400; for example
    /// -800 plus left gives 0. The spring then animates there at strength 13.
    /// </summary>
    void ChangeAvatar(GameObject arrow)
    {
        Vector3 pos = ScrollPanel.GetComponent<SpringPanel>().target;
        if (arrow.name == "Left - Arrow")
        {
            pos.x += 800;
        }
        else
        {
            pos.x += -800;
        }
        pos.x = Mathf.Clamp(pos.x, -2400, 0);
        SpringPanel.Begin(ScrollPanel, pos, 13);
    }

    /// <summary>
    /// Reads the spring's target with 50 units of slack: above -50 is the first page, so only the
    /// right arrow shows; below -2300 is the last, so only the left arrow shows; between, both
    /// show.
    /// </summary>
    public void SetArrow()
    {
        SpringPanel springpanel = ScrollPanel.GetComponent<SpringPanel>();
        if (springpanel.target.x > -50)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if (springpanel.target.x < -2300)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }
    /// <summary>
    /// When the avatar changes, re-enables the previous button, picks the new entry by name (any
    /// unknown name falls to index 3), saves it, disables the new button's collider so the active
    /// avatar cannot be chosen again, and spawns its player. The menu figure is refreshed either
    /// way.
    /// </summary>
    void SetAvatar(string currentPlayer)
    {
        if (currentAvatarString != currentPlayer)
        {
            GameObject btn;
            BoxCollider btnCollider;
            if (currentAvatar != null)
            {
                btn = currentAvatar.transform.FindChild("Button").gameObject;
                btnCollider = btn.GetComponent<BoxCollider>();
                btnCollider.enabled = true;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Select";
            }

            switch (currentPlayer)
            {
                case "MainThief":
                    btn = avatars[0].transform.FindChild("Button").gameObject;
                    currentAvatar = avatars[0];
                    break;

                case "FatThief":
                    btn = avatars[1].transform.FindChild("Button").gameObject;
                    currentAvatar = avatars[1];
                    break;

                case "ThinThief":
                    btn = avatars[2].transform.FindChild("Button").gameObject;
                    currentAvatar = avatars[2];
                    break;

                default:
                    btn = avatars[3].transform.FindChild("Button").gameObject;
                    currentAvatar = avatars[3];
                    break;
            }
            gameTemplate.CurrentAvatar = currentPlayer;
            GBL.curentPlayer = currentPlayer;
            json.WriteJsonData(gameTemplate);
            btnCollider = btn.GetComponent<BoxCollider>();
            btnCollider.enabled = false;
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = "Active";
            InitPlayer(currentPlayer);
            currentAvatarString = currentPlayer;
        }

        SetActiveThief(UI_Thieves);
    }

    /// <summary>
    /// Maps the clicked button's parent name to an avatar; locked avatars are bought first for
    /// 10000, 25000 or 100000 coins, and the unlock flag is saved only after payment succeeds.
    /// </summary>
    public void SelectAvatar(GameObject gameObj)
    {
        switch (gameObj.transform.parent.name)
        {
            case "Avatar1":
                SetAvatar("MainThief");
                break;

            case "Avatar2":
                if (gameTemplate.IsAvatarFatThiefUnlocked)
                {
                    SetAvatar("FatThief");
                }
                else if (IsAvatarPurchased(10000))
                {
                    gameTemplate.IsAvatarFatThiefUnlocked = true;
                    json.WriteJsonData(gameTemplate);
                    SetAvatar("FatThief");
                }
                break;

            case "Avatar3":
                if (gameTemplate.IsAvatarThinThiefUnlocked)
                {
                    SetAvatar("ThinThief");
                }
                else if (IsAvatarPurchased(25000))
                {
                    gameTemplate.IsAvatarThinThiefUnlocked = true;
                    json.WriteJsonData(gameTemplate);
                    SetAvatar("ThinThief");
                }
                break;

            case "Avatar4":
                if (gameTemplate.IsAvatarThinGirlThiefUnlocked)
                {
                    SetAvatar("ThinGirlThief");
                }
                else if (IsAvatarPurchased(100000))
                {

                    gameTemplate.IsAvatarThinGirlThiefUnlocked = true;
                    json.WriteJsonData(gameTemplate);
                    SetAvatar("ThinGirlThief");
                }
                break;
        }
    }

    /// <summary>
    /// Deducts and saves the coins when affordable; otherwise shows the not-enough-coins panel and
    /// returns false without charging.
    /// </summary>
    public bool IsAvatarPurchased(int purchaseCoins)
    {
        if (gameTemplate.TotalCoins < purchaseCoins)
        {
            OnPurchase(purchaseCoins);
            return false;
        }
        gameTemplate.TotalCoins -= purchaseCoins;
        json.WriteJsonData(gameTemplate);
        bgCoins.text = gameTemplate.TotalCoins.ToString();
        return true;
    }
    #endregion

    /// <summary>
    /// Swaps the player instance: despawns the old one, spawns the named prefab from the "Players"
    /// pool (which must contain that name) and re-points the camera follow and touch control at the
    /// new instance.
    /// </summary>
    void InitPlayer(string playerName)
    {
        GBL.curentPlayer = playerName;
        if (player != null)
        {
            PoolManager.Pools["Players"].Despawn(player);
        }
        player = PoolManager.Pools["Players"].Spawn(PoolManager.Pools["Players"].prefabs[playerName], Vector3.forward, Quaternion.identity);
        playerScript = player.GetComponent<NewPlayerTest>();
        followSmooth = camera.GetComponent<FollowSmooth>();
        followSmooth.target = player;
        followSmooth.camTarget = playerScript.camTarget;
        touchControl.player = playerScript;
    }

    void OnQuit()
    {
        Application.Quit();
    }


    /// <summary>
    /// Ends a run. With the tutorial on, the scene is reloaded as a restart. SetData runs before
    /// the labels are filled so they show the updated totals and this run's score and coins.
    /// </summary>
    void GameOver()
    {
        if (GBL.IS_TUTORIAL_ON == true)
        {
            OnRestart();
        }
        GBL.IS_PLAYING = false;
        SetData();
        SetActiveThief(UI_GameOver_Thieves);
        inGamePanel.SetActive(false);
        homePanel.SetActive(false);
        swipe.SetActive(false);
        gmCoins.text = "" + gameTemplate.TotalCoins;
        scoreGm.text = "" + gameTemplate.GameScore;
        infoGm.text = "" + gameTemplate.CoinsCollected;
        GBL.LEVEL_EFFICIENCY = 1;

        // A fall into a pit plays the chase scene before the game-over panel appears; otherwise
        // the panel shows at once.
        if (!GBL.IS_PLAYER_FALL_IN_PIT)
        {
            gameOverPanel.SetActive(true);
        }
        else
        {
            // Places the chase scene at the player's depth so it plays where the run ended.
            gameOverSequence.transform.position = new Vector3(0, 0, player.transform.position.z);
            camera.SetActive(false);
            StartCoroutine(PlayGameOverSequence());
        }

		// Stopping by name cancels a pending timer started by name in Awake or after a declined
		// alert.
		if(keyShowAdd){
			StopCoroutine("ShowCustomAdd");
		}
    }

    /// <summary>
    /// Clears all vehicles, plays every child animation of the chase scene for 2.15 seconds, stops
    /// them and then shows the game-over panel.
    /// </summary>
    IEnumerator PlayGameOverSequence()
    {
        PoolManager.Pools["Vehicle"].DespawnAll();
        gameOverSequence.SetActive(true);
        AudioController.Play("PoliceSiren");
        foreach (Animation anim in gameOverSequence.GetComponentsInChildren<Animation>())
        {
            anim.Play();
        }
        yield return new WaitForSeconds(2.15f);
        foreach (Animation anim in gameOverSequence.GetComponentsInChildren<Animation>())
        {
            anim.Stop();
        }
        gameOverPanel.SetActive(true);

    }

    /// <summary>
    /// Without a session, hides the game-over figure, score and Facebook panel and shows the
    /// benefits panel, remembering the origin for sessionOpenedEvent; with a session it shows the
    /// Facebook panel instead.
    /// </summary>
    void OnFBBenifitOpen()
    {
        if (!isFBConnected)
        {
            isFBConnectedFromFBbenefits = true;
            uiThief.SetActive(false);
            gameOverFacebook.SetActive(false);
            scorer.SetActive(false);
            fbBenifits.SetActive(true);
        }
        else
        {
            gameOverFacebook.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the benefits panel, restores the game-over view and forgets that a login came from
    /// there.
    /// </summary>
    void OnFBBenifitsClose()
    {
        isFBConnectedFromFBbenefits = false;
        uiThief.SetActive(true);
        scorer.SetActive(true);
        fbBenifits.SetActive(false);
    }
    /// <summary>
    /// Returns all per-run GBL state to its starting values and reloads persistent ones (power-up
    /// times, multiplier, spawn distance, avatar, tutorial) from the saved record; it also sets
    /// time scale to 1 and gravity to -9.81 on y on every reset.
    /// </summary>
    private void ResetData()
    {
        GBL.FACEBOOK_BEATED_FRIENDS = 0;
        Time.timeScale = 1;
        gameTemplate = json.ReadJsonData();
        GBL.LEVEL_EFFICIENCY = 1;
        GBL.CAR_JUMP = 0;
        GBL.TOTAL_JUMPS = 0;
        GBL.TOTAL_SLIDE = 0;
        GBL.CENTER_SLIDE = 0;
        GBL.ACHIEVED_BOOST_POWER = 0;
        GBL.ACHIEVED_DOUBLECOINS_POWER = 0;
        GBL.ACHIEVED_GOLDENBOOTS_POWER = 0;
        GBL.ACHIEVED_INVISIBLE_POWER = 0;
        GBL.ACHIEVED_JETPACK_POWER = 0;
        GBL.ACHIEVED_MAGNETS_POWER = 0;
        GBL.ACHIEVED_HEAD_START_POWER = 0;
        GBL.ACHIEVED_SCORE_BOOSTER_POWER = 0;
        GBL.BARRIERES_JUMP = 0;
        GBL.COIN_SPEND = gameTemplate.SpendNew;
        GBL.DRAINAGE_JUMP = 0;
        GBL.TRUCK_SLIDE = 0;
        GBL.MAGIC_START = 0;
        GBL.MAGNET_COIN = 0;
        GBL.SCORE_BOOSTER = 0;
        GBL.IS_SETDATA_CALLED = false;
        //Avatar
        GBL.curentPlayer = gameTemplate.CurrentAvatar;
        GBL.DISTANCE = 0;
        GBL.TIME = 0;
        GBL.COINS = 0;
        GBL.COINS_VALUE = 0;
        GBL.POWERUP_USED = 0;
        GBL.IS_MAGNET_ON = false;
        GBL.IS_BOOST_ON = false;
        GBL.IS_INVISIBLE_ON = false;
        GBL.IS_DOUBLECOINS_ON = false;
        GBL.IS_JETPACK_ON = false;
        GBL.IS_GOLDENBOOTS_ON = false;
        GBL.IS_HEAD_START_ON = false;
        //Power Up Time
        GBL.MAGNET_POWER_UP_TIME = gameTemplate.MagnetPowerUpTime;
        GBL.BOOST_POWER_UP_TIME = gameTemplate.BoostPowerUpTime;
        GBL.INVISIBLE_POWER_UP_TIME = gameTemplate.InvisiblePowerUpTime;
        GBL.DOUBLECOINS_POWER_UP_TIME = gameTemplate.DoubleCoinsPowerUpTime;
        GBL.JETPACK_POWER_UP_TIME = gameTemplate.JetpackPowerUpTime;
        GBL.GOLDENBOOTS_POWER_UP_TIME = gameTemplate.GoldenBootsPowerUpTime;
        //Misc
        GBL.SHIELD_OFF_VALUE = gameTemplate.ShieldOffValue;
        GBL.SCORE_MULTIPLIER = gameTemplate.ScoreMultiplier;
        GBL.POWERUP_PLACEMENT = gameTemplate.PickupSpawnDistance; //Pickup Spawn Distance
        GBL.BOOST_OFF_TIME = 0;
        GBL.MAGNET_OFF_TIME = 0;
        GBL.INVISIBLE_OFF_TIME = 0;
        GBL.DOUBLECOINS_OFF_TIME = 0;
        GBL.GOLDENBOOTS_OFF_TIME = 0;
        GBL.IS_UPGRADES = false;
        GBL.IS_GAMEOVER_FACEBOOK = false;
        GBL.START_PATH = false;
        GBL.IS_PLAYER_FALL_IN_PIT = false;
        GBL.IS_TUTORIAL_ON = gameTemplate.IsTutorialOn;
        GBL.IS_UP = false;
        GBL.IS_DOWN = false;
        GBL.IS_LEFT = false;
        GBL.IS_RIGHT = false;
        GBL.DESPAWNER = true;
        Physics.gravity = new Vector3(0, -9.81f, 0);
    }

    private void SetData()
    {
        gameTemplate = json.ReadJsonData();

        //initilize game
        gameTemplate.CoinsCollected = GBL.COINS;
        gameTemplate.CoinsValue = GBL.COINS_VALUE;
        gameTemplate.DistanceTravelled = (int)Mathf.Round(GBL.DISTANCE);
        gameTemplate.TimeElapsed = GBL.TIME;

        // Score is rounded distance plus coin value; for example 1234.6 distance and 300 coin
        // value give 1235 + 300 = 1535.
        gameTemplate.GameScore = gameTemplate.DistanceTravelled + gameTemplate.CoinsValue;

        gameTemplate.PowerUpsUsed = GBL.POWERUP_USED;

        //Total Coins for upgrades
        gameTemplate.TotalCoins = gameTemplate.TotalCoins + gameTemplate.CoinsCollected;

        //Lifetime Coins & Distance
        gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins + gameTemplate.CoinsCollected;
        // Totals grow by the coins collected, not their value, and by the rounded distance.
        gameTemplate.LifetimeDistance = gameTemplate.LifetimeDistance + gameTemplate.DistanceTravelled;

        //Best Score
        if (gameTemplate.GameScore > gameTemplate.BestScore || gameTemplate.BestScore < 1)
        {
            // A new best replaces the whole best-run snapshot; a stored best below 1 counts as no
            // best yet, so the first run always sets it.
            gameTemplate.BestScore = gameTemplate.GameScore;
            gameTemplate.HighestCoins = gameTemplate.CoinsCollected;
            gameTemplate.LongestDistance = gameTemplate.DistanceTravelled;
            gameTemplate.MostPowerUpsUsed = gameTemplate.PowerUpsUsed;
        }

        if(Application.internetReachability != NetworkReachability.NotReachable && isFBConnected) {
        if (gameTemplate.BestScore > me.score)
        {
            // Posting happens only online with an open session, and only when the best beats the
            // last known posted score; the friends list is refreshed either way.
            GetAccessToken(gameTemplate.BestScore);
        }

        GetFriendsScores();
        }
        // Saved before GBL.DISTANCE is overwritten with the score, so the HUD score label shows
        // the final score after the run.
        json.WriteJsonData(gameTemplate);
        GBL.DISTANCE = gameTemplate.GameScore;
        bgCoins.text = gameTemplate.TotalCoins.ToString();
    }

    #region FBEvents
    /// <summary>
    /// Button handler that starts the Facebook login path.
    /// </summary>
    void OnFriendsConnect()
    {
        Login();
    }

    /// <summary>
    /// True fills the power-up bar and starts its drain over the given time; false empties it. Both
    /// call Toggle, which flips the tween's direction, so on and off calls must alternate to keep
    /// the bar in step.
    /// </summary>
    public void ToggleVisualTimer(bool state, float time = 0)
    {
        if (state)
        {
            timerProgress.sliderValue = 1f;
            timerProgressTweenScale.method = UITweener.Method.BounceIn;
            timerProgressTweenScale.Toggle();
            StartCoroutine(_ToggleVisualTimer(time));
        }
        else
        {
            timerProgress.sliderValue = 0f;
            timerProgressTweenScale.method = UITweener.Method.BounceOut;
            timerProgressTweenScale.Toggle();
        }
    }

    /// <summary>
    /// Handler for PowerUpHit.onPowerUpPickup, receiving the power-up's duration.
    /// </summary>
    void OnPowerUpPickup(float forTime)
    {
        ToggleVisualTimer(true, forTime);
    }

    /// <summary>
    /// Drains the bar from 1 to 0 at 1/time per second, for example 5 seconds drains 0.2 per
    /// second; a time of 0 gives an infinite rate in float division, so the loop ends after one
    /// frame. It then hides the bar.
    /// </summary>
    IEnumerator _ToggleVisualTimer(float time)
    {
        float i = 0.0f;
        float rate = 1 / time;

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            timerProgress.sliderValue = Mathf.Lerp(1f, 0f, i);
            yield return 0;
        }

        ToggleVisualTimer(false);
    }

    #region Facebook Events
    /// <summary>
    /// Marks the session open. On the first ever connection it saves the flag, awards 2000 coins,
    /// restores the game-over view if the login came from the benefits panel, and shows a reward
    /// message. The "me" request always follows.
    /// </summary>
    void sessionOpenedEvent()
    {
        isFBConnected = true;
        if (!bool.Parse(PlayerPrefs.GetString("FacebookConnect")))
        {
            PlayerPrefs.SetString("FacebookConnect", "true");
            gameTemplate.TotalCoins += 2000;
            json.WriteJsonData(gameTemplate);
            if (isFBConnectedFromFBbenefits)
            {
                scorer.SetActive(true);
                uiThief.SetActive(true);
                gameOverFacebook.SetActive(true);
                fbBenifits.SetActive(false);
                OnGameOverFacebook();
                isFBConnectedFromFBbenefits = false;
                gmCoins.text = "" + gameTemplate.TotalCoins;
            }

            inApp.SetActive(true);
            errorPurchase.text = "[00ee00]Congratulations!!! \n\nYou have been awarded 2000 Coins.[-]";
            StartCoroutine(sessionOpenEventCoroutine());
        }

        GraphMeRequest();
    }

    /// <summary>
    /// Waits until the reward panel is closed; if the "me" request has not succeeded yet, it hides
    /// the connect prompt and shows a progress dialog that PopulateFriends or a failed request
    /// later hides.
    /// </summary>
    IEnumerator sessionOpenEventCoroutine()
    {
        while (inApp.active)
        {
            yield return 0;
        }
        if (!isFreidnsConnected)
        {

            facebookConnectParent.gameObject.SetActive(false);
            EtceteraAndroid.showProgressDialog("Please Wait", "Consolidating Friends Score");
        }

    }

    void loginFailedEvent(string error)
    {
    }

    /// <summary>
    /// Counts matches of the text "to" in the returned URL as invites and awards 100 coins each;
    /// for example 3 matches add 300 coins and use the plural message, and an empty URL or no match
    /// changes nothing.
    /// </summary>
    void dialogCompletedEvent(string url)
    {
        if (url == string.Empty)
        {
            return;
        }
        MatchCollection match = Regex.Matches(url, "to");
        int number = match.Count;
        if (number > 0)
        {
            inApp.SetActive(true);
            errorPurchase.text = (number > 1) ? "[00ea00]" + number + " Friends Invited\n\nYou have been awarded [eeff00]100[-] coins for each invite.[-]" : "[00ea00]" + number + " Friend Invited\n\nYou have been awarded [eeff00]100[-] coins for the invite[-]";
            gameTemplate.TotalCoins += number * 100;
            json.WriteJsonData(gameTemplate);
            bgCoins.text = gameTemplate.TotalCoins.ToString();
            gmCoins.text = gameTemplate.TotalCoins.ToString();
        }
    }

    void dialogFailedEvent(string error)
    {
    }

    void facebokDialogCompleted()
    {

    }

    void graphRequestCompletedEvent(object obj)
    {
        // Logs the raw reply for graph requests made without their own callback.
        Prime31.Utils.logObject(obj);
    }

    void facebookCustomRequestFailed(string error)
    {
    }

    void restRequestCompletedEvent(object obj)
    {
        Prime31.Utils.logObject(obj);
    }

    void restRequestFailedEvent(string error)
    {
    }

    void facebookComposerCompletedEvent(bool didSucceed)
    {

    }

    /// <summary>
    /// Once publish permission is granted, posts the two link messages and refreshes the scores.
    /// </summary>
    void reauthorizationSucceededEvent()
    {
        InitialPost();
        GetFriendsScores();
    }

    void reauthorizationFailedEvent(string error)
    {

    }

    void InitialPostSuccess(string response, object obj)
    {
    }

    /// <summary>
    /// Posts a score for the given user, skipping a null id; the completion result is ignored.
    /// </summary>
    public void PostScore(string userId, int score)
    {
        if (userId != null)
            Facebook.instance.postScore(userId, score, delegate (bool state)
            {
            });
    }
    /// <summary>
    /// Opens a feed dialog with fixed link, name, picture and caption parameters.
    /// </summary>
    public void Recommend()
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add("link", "https://www.facebook.com/appcenter/criminal_pursuit");
        parameter.Add("name", "CriminalPursuit3D");
        parameter.Add("picture", "http://www.studio.example/php/icon144.png");
        parameter.Add("caption", "CriminalPursuit3D");


        FacebookAndroid.showDialog("stream.publish", parameter);

    }
    /// <summary>
    /// Opens the app-request dialog; its completion URL reaches dialogCompletedEvent, which pays
    /// for invites.
    /// </summary>
    public void Invite()
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add("message", "Play, Criminal Pursuit 3D");
        FacebookAndroid.showDialog("apprequests", parameter);
    }

    /// <summary>
    /// Posts two link messages, one per platform, both reporting to InitialPostSuccess.
    /// </summary>
    public void InitialPost()
    {
        Facebook.instance.postMessageWithLink("I am playing this awesome game called Criminal Pursuit 3D,\nYou can try it too by downloading on your phone.", "www.publisher.example/iosredirect.html", "ALTEVIA Games - iOS", InitialPostSuccess);
        Facebook.instance.postMessageWithLink("I am playing this awesome game called Criminal Pursuit 3D,\nYou can try it too by downloading on your phone.", "www.publisher.example/androidredirect.html", "ALTEVIA Games - Android", InitialPostSuccess);
    }
    /// <summary>
    /// A past connection only re-initialises the SDK; a first connection asks for read permissions.
    /// Either way sessionOpenedEvent continues the flow.
    /// </summary>
    void Login()
    {
        if (bool.Parse(PlayerPrefs.GetString("FacebookConnect")))
        {
            Init();
        }
        else
            FacebookAndroid.loginWithReadPermissions(new string[] { "email", "user_birthday" });
    }

    /// <summary>
    /// Asks for publish permissions; the outcome arrives through the reauthorization events.
    /// </summary>
    void ReauthorisedWithPublishPermission()
    {
        FacebookAndroid.reauthorizeWithPublishPermissions(new string[] { "publish_actions", "manage_friendlists" }, FacebookSessionDefaultAudience.Everyone);
    }
    void Init()
    {
        FacebookAndroid.init();
    }

    /// <summary>
    /// Fetches an app access token with the id and secret; the callback stores it, records the
    /// score as the player's known score so it is not posted again, and posts it under the player's
    /// id from GraphMeRequest.
    /// </summary>
    void GetAccessToken(int score)
    {
        Facebook.instance.getAppAccessToken(appId, appSecret, (string token) =>
        {
            appAccessToken = token;
            me.score = score;
            PostScore(me.id, score);

        });
    }

    /// <summary>
    /// Swapping the arguments in the comparison sorts by score from high to low.
    /// </summary>
    void SortUserBaseOnScore()
    {
        facebookFriends.Sort(delegate (FacebookUser user1, FacebookUser user2) { return user2.score.CompareTo(user1.score); });
    }

    /// <summary>
    /// Reads the player's id, names and score (the first score entry, or 0 when there is none) and
    /// the first permissions entry. A publish_actions value of 1 counts as granted; without it the
    /// code asks for publish permission, whose success handler fetches scores, and with it scores
    /// are fetched at once. On error only the progress dialog is hidden.
    /// </summary>
    void GraphMeRequest()
    {
        Facebook.instance.graphRequest("me?fields=id,name,first_name,last_name,permissions.fields(permission),scores.fields(score)", (string error, object result) =>
        {

            if (error == null)
            {
                isFreidnsConnected = true;
                IDictionary user = (IDictionary)result;
                me.id = user["id"].ToString();
                me.firstName = user["first_name"].ToString();
                me.lastName = user["last_name"].ToString();

                if (user.Contains("scores"))
                {
                    IDictionary scores = (IDictionary)user["scores"];
                    IList scoreData = (IList)scores["data"];
                    if (scoreData.Count > 0)
                    {
                        IDictionary data = (IDictionary)scoreData[0];
                        if (data.Contains("score"))
                            me.score = int.Parse(data["score"].ToString());
                        else me.score = 0;
                    }
                    else me.score = 0;
                }
                else me.score = 0;

                IDictionary permissions = (IDictionary)user["permissions"];
                IList permissionData = (IList)permissions["data"];
                IDictionary publishData = (IDictionary)permissionData[0];
                if (publishData.Contains("publish_actions"))
                {
                    if (int.Parse(publishData["publish_actions"].ToString()) == 1)
                    {
                        isPublishAuthorised = true;
                    }
                    else
                    {
                        isPublishAuthorised = false;
                    }
                }
                else
                {
                    isPublishAuthorised = false;
                }

                if (!isPublishAuthorised)
                {
                    ReauthorisedWithPublishPermission();
                }
                else
                {
                    GetFriendsScores();
                }
            }
            else
            {
                EtceteraAndroid.hideProgressDialog();
            }

        }
            );
    }
    /// <summary>
    /// Requests friends with their scores; success rebuilds the list in GetFriendsList, failure
    /// only hides the progress dialog.
    /// </summary>
    void GetFriendsScores()
    {
        Facebook.instance.graphRequest("me/friends?fields=id,first_name,scores.fields(score)", (string error, object obj) =>
        {

            if (error == null)
            {
                Prime31.Utils.logObject(obj);
                StartCoroutine(GetFriendsList(obj));
            }
            else
            {
                EtceteraAndroid.hideProgressDialog();
            }
        }
       );
    }


    /// <summary>
    /// Rebuilds facebookFriends from friends that have a score entry, taking each one's first
    /// score, then adds the player, sorts, fills the UI and updates the beaten count. Since the
    /// player is always added, the count needs at least two scored friends to be above 0.
    /// </summary>
    IEnumerator GetFriendsList(object friends)
    {
        facebookFriends.Clear();
        IDictionary search = (IDictionary)friends;
        IList allData = (IList)search["data"];
        foreach (IDictionary data in allData)
        {
            if (data.Contains("scores"))
            {
                IDictionary scores = (IDictionary)data["scores"];
                IList scoreData = (IList)scores["data"];
                IDictionary score = (IDictionary)scoreData[0];
                facebookFriends.Add(new FacebookUser(data["id"].ToString(), data["first_name"].ToString(), string.Empty, string.Empty, int.Parse(score["score"].ToString())));
            }
        }
        facebookFriends.Add(me);
        SortUserBaseOnScore();
        StartCoroutine(PopulateFriends());
        GBL.FACEBOOK_BEATED_FRIENDS = GetFBBeatedFriends(facebookFriends);
        yield return 0;


    }


    /// <summary>
    /// Replaces the rows with the first ten sorted entries. Odd indexes (2nd, 4th and so on) use
    /// the alternate background, rank labels are one-based, each row's name is prefixed with its
    /// rank, and the player's name is red. It then hides the progress dialog, shows the list and
    /// asks the grid to lay out again.
    /// </summary>
    IEnumerator PopulateFriends()
    {
        for (int i = 0; i < friendsUIList.Count; i++)
        {
            Destroy(friendsUIList[i]);
        }
        friendsUIList.Clear();
        for (int i = 0; i < facebookFriends.Count; i++)
        {
            if (i < 10)
            {
                GameObject friend = NGUITools.AddChild(friendsGrid, friendListPrefab);
                friend.name = (i + 1) + friend.name;
                friendsUIList.Add(friend);
                FriendList fList = friend.GetComponent<FriendList>();
                if (i % 2 != 0)
                {
                    fList.bgSprite.spriteName = fList.altSpriteName;
                }
                fList.srNo.text = (i + 1).ToString();
                fList.name.text = facebookFriends[i].firstName;
                fList.scoreLabel.text = facebookFriends[i].score.ToString();
                if (facebookFriends[i].id.Equals(me.id))
                {
                    fList.name.color = Color.red;
                }
            }
        }
        EtceteraAndroid.hideProgressDialog();
        facebookConnectParent.gameObject.SetActive(false);
        highScoreSprite.SetActive(true);
        facebookFriendsListParent.SetActive(true);
        friendsGrid.GetComponent<UIGrid>().repositionNow = true;
        yield return 0;
    }
    #endregion
    #endregion




    #region  Tutorial Sprite
    /// <summary>
    /// Each tutorial arrow call resets the tween, rotates the sprite toward the swipe and sets its
    /// path before playing: up moves y from 110 to 400 at 0 degrees.
    /// </summary>
    public void ShowTutorialUp()
    {
        tutorialSprite.gameObject.SetActive(true);
        tutorialSprite.Reset();
        tutorialSprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        tutorialSprite.from = new Vector3(0f, 110f, 0f);
        tutorialSprite.to = new Vector3(0f, 400f, 0f);
        tutorialSprite.enabled = true;
        tutorialSprite.Play(true);

    }

    /// <summary>
    /// Down runs the up path in reverse, rotated 180 degrees.
    /// </summary>
    public void ShowTutorialDown()
    {
        tutorialSprite.gameObject.SetActive(true);
        tutorialSprite.Reset();
        tutorialSprite.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        tutorialSprite.from = new Vector3(0f, 400f, 0f);
        tutorialSprite.to = new Vector3(0f, 110f, 0f);
        tutorialSprite.enabled = true;
        tutorialSprite.Play(true);
    }
    /// <summary>
    /// Left moves x from 300 to -300 at y 110, rotated 90 degrees.
    /// </summary>
    public void ShowTutorialLeft()
    {
        tutorialSprite.gameObject.SetActive(true);
        tutorialSprite.Reset();
        tutorialSprite.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        tutorialSprite.from = new Vector3(300f, 110f, 0f);
        tutorialSprite.to = new Vector3(-300f, 110f, 0f);
        tutorialSprite.enabled = true;
        tutorialSprite.Play(true);

    }
    /// <summary>
    /// Right moves x from -300 to 300 at y 110, rotated -90 degrees.
    /// </summary>
    public void ShowTutorialRight()
    {
        tutorialSprite.gameObject.SetActive(true);
        tutorialSprite.Reset();
        tutorialSprite.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        tutorialSprite.from = new Vector3(-300f, 110f, 0f);
        tutorialSprite.to = new Vector3(300f, 110f, 0f);
        tutorialSprite.enabled = true;
        tutorialSprite.Play(true);

    }
    /// <summary>
    /// Ends the tutorial: shows a ready message, sets GBL.DESPAWNER to false and saves the tutorial
    /// as off so the next ResetData loads it off.
    /// </summary>
    public void OffTutotial()
    {
        StartCoroutine(ShowInstructions("[ffff00]You're Ready[-]"));
        GBL.DESPAWNER = false;
        gameTemplate.IsTutorialOn = false;
        json.WriteJsonData(gameTemplate);
    }

    public void HideTutorialSprite()
    {
        tutorialSprite.gameObject.SetActive(false);
        tutorialSprite.enabled = false;
    }

    /// <summary>
    /// Shows a message for two seconds of scaled time, so a pause keeps it on screen longer.
    /// </summary>
    public IEnumerator ShowInstructions(string msg)
    {
        tutorialInfo.text = msg;
        tutorialInfo.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        tutorialInfo.gameObject.SetActive(false);
    }
    #endregion

    #region NetWorkRequest
    /// <summary>
    /// Waits 60 seconds of scaled time before requesting the alert content.
    /// </summary>
    IEnumerator ShowCustomAdd(){
		
		yield return new WaitForSeconds(60f);
		StartCoroutine(RequestAdd());
    }
	
	/// <summary>
	/// Fetches a pipe-separated reply and acts only without error and with at least four fields:
	/// fields 1 and 2 become the alert title and text, field 3 the link. A run in progress is
	/// paused before the alert, and the reply's handling continues in alertButtonClickedEvent.
	/// </summary>
	IEnumerator RequestAdd()
    {
        string url = "http://publisher.example/testpursuitandroid.php";
        //Returns WWW  
        WWW www = new WWW(url);

        //wait for request
        yield return www;

        // check for error  
        if (www.error == null && SplitResponse(www.text).Length > 3)
        {
            string[] values = SplitResponse(www.text);
			
			addUrl =  values[3];
			
			string title = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(values[1]));
			string desc = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(values[2]));
			if(GBL.IS_PLAYING){
				OnPause();
			}
			EtceteraAndroid.showAlert(title, desc, "Ok", "Cancel");
			
        }

    }
	
	/// <summary>
	/// Splits on '|' with no trimming, so empty fields keep their positions.
	/// </summary>
	private string[] SplitResponse(string response){
		
		string[] values = response.Split('|');
		return values;
	}
	
	/// <summary>
	/// Receives the pressed button's text: "Ok" marks the alert as accepted, which stops Awake from
	/// restarting the timer, and opens the stored link; any other button restarts the 60-second
	/// timer.
	/// </summary>
	private void alertButtonClickedEvent(string positiveButton)
    {
        if( positiveButton.Equals("Ok"))
        {
			GBL.IS_SHOW_ADD = true;
        	Application.OpenURL(addUrl);
		}
		else{
			StartCoroutine("ShowCustomAdd");	
		}
    }
	
	#endregion

}
