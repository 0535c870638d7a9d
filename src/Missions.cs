/*
 * Tracks 15 fixed missions, each a set of counter-based properties grouped into achievements, and
 * keeps progress in PlayerPrefs. Start builds the missions, loads the mission index and unlocked
 * achievements, and shrinks targets by progress saved under PropertyState before starting
 * CheckForMissions. That coroutine polls once a second: it copies the global GBL counters into the
 * current mission and asks the mission whether it is finished. On completion it raises the score
 * multiplier, clears saved progress and advances. At game over it saves the carried progress of
 * multi-run properties and zeroes their counters. Property holds one counter's target and
 * comparison.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class Missions: MonoBehaviour {
    /// <summary>
    /// Game data read through json; it is reloaded just before each mission-completion write.
    /// </summary>
    public CityRunnerDataTemplate gameTemplate;
    public JsonFxCityRunner json; 
   
    /// <summary>
    /// Built by SetMissions in Start; the entry at runningMission is the mission whose properties
    /// and achievements every other method reads.
    /// </summary>
    public Achieve[] missions;
	/// <summary>
	/// Index of the mission in progress, equal to the completed-mission count saved as
	/// CompletedMissions; reaching missions.Length ends polling.
	/// </summary>
	public int runningMission;
    /// <summary>
    /// Set true only in Start and cleared by CheckForMissions before it calls
    /// SetPropertyStateValue.
    /// </summary>
    private bool isSetProCalled;
    public PopUp popUp;
    /// <summary>
    /// Keeps CheckForMissions looping; cleared once the last mission is done.
    /// </summary>
    private bool isThreadActive = true;


    // Use this for initialization
    void Start() {
        // Order matters: missions must exist before saved unlocks and saved progress are applied
        // to missions[runningMission], and GAME_OVER is cleared before the coroutine first checks
        // it.
        GBL.MISSIONS = this;
        json = new JsonFxCityRunner ();
        gameTemplate = new CityRunnerDataTemplate ();
		SetMissions();
		GetOrSetCurrentMission();
        SetCurrentMissionState();
        GetPropertyStateValue();
        GBL.GAME_OVER = false;
	    isSetProCalled = true;
    	StartCoroutine(CheckForMissions());
    }
	
	
    /// <summary>
    /// CompletedAchievments holds comma-separated achievement names, so a name must contain no
    /// comma; empty pieces from leading, trailing or doubled commas are skipped, and each named
    /// achievement of the current mission is marked unlocked.
    /// </summary>
    private void SetCurrentMissionState() {
        string[] val = PlayerPrefs.GetString("CompletedAchievments").Split(',');
        foreach (string temp in val) {
            if (temp != string.Empty && temp != ",") {
                missions[runningMission].achievements[temp].unlocked = true;
            }
        }
    }
    
    /// <summary>
    /// Gathers the names of all properties that belong to achievements not yet unlocked, since only
    /// those still have progress worth saving.
    /// </summary>
    private ArrayList getInactiveProperties() {
        ArrayList props = new ArrayList();
        string[] achievementKeys = new string[missions[runningMission].achievements.Keys.Count];
        missions[runningMission].achievements.Keys.CopyTo(achievementKeys, 0);
        foreach (string key in achievementKeys) {
            if (!missions[runningMission].achievements[key].unlocked) {
                foreach (Property val in missions[runningMission].achievements[key].props) {
                    props.Add(val.name);
                }
            }
        }
        return props;
    }

    /// <summary>
    /// Rebuilds PropertyState as name,difference pairs for locked, multi-run properties not yet
    /// met. The difference is the live counter plus any figure already saved for that name, minus
    /// initialValue. Example: with 75Jump,30 saved, TOTAL_JUMPS at 20 and initialValue 0, it writes
    /// 75Jump,50.
    /// </summary>
    public void SetPropertyStateValue()
    {
        string statekey = string.Empty;
        // Default when nothing is saved: a single empty entry makes the pair loop below run zero
        // times.
        string[] tempProps = new string[1] { string.Empty };
        ArrayList props = getInactiveProperties();

        
        if (PlayerPrefs.HasKey("PropertyState"))
        {
            tempProps = PlayerPrefs.GetString("PropertyState").Split(',');
        }
       
        foreach (string key in props) {
            // Single-run properties carry nothing between runs, and met properties need no more
            // progress, so both are left out of the saved state.
            if (!missions[runningMission].props[key].isSingleRun && !missions[runningMission].props[key].isActive()) {
                int currentValue = GetPropertyValue(missions[runningMission].props[key].type);
                int initialValue = missions[runningMission].props[key].initialValue;
                // Walks saved pairs, with tempProps[i - 1] a name and tempProps[i] its count; an
                // odd trailing entry is never read because i stays below Length.
                for (int i = 1; i < tempProps.Length; i += 2) {
                    if (tempProps[i - 1] != string.Empty && tempProps[i - 1] != ",") {
                        if (tempProps[i - 1] == key) {
                            
                            currentValue += Convert.ToInt32(tempProps[i]);
                           
                            
                        }
                    }
                }
                int difference = (currentValue - initialValue);
                if (statekey == string.Empty)
                {
                    statekey += missions[runningMission].props[key].name;
                }
                else
                {
                    statekey += "," + missions[runningMission].props[key].name;
                }

                statekey += "," + difference;
                // At game over the counter is zeroed once its progress is in statekey, so the
                // figure now lives only in PropertyState and the next run's sum starts from the
                // new counter.
                if (GBL.GAME_OVER) {
                    SetPropertyValue(missions[runningMission].props[key].type);
                }
            }
                
        }
        // Replaces the whole saved state, so any property skipped above loses its earlier saved
        // figure.
        PlayerPrefs.SetString("PropertyState", statekey);
        // Outside game over, the saved differences are taken off the targets again and
        // non-single-run properties are rebased on the current counters.
        if (!GBL.GAME_OVER)
        {
            GetPropertyStateValue();
            SetMissionPropertyInitValues(true);
        }

        

    }
    /// <summary>
    /// Lowers each saved property's activationValue by its saved difference, so a 75-jump target
    /// with 75Jump,30 saved becomes 45. Entries are read in pairs, and a pair with an empty name or
    /// count is skipped. Every saved name must be a property key of the current mission.
    /// </summary>
    private void GetPropertyStateValue() {
        if (PlayerPrefs.HasKey("PropertyState") && PlayerPrefs.GetString("PropertyState") != string.Empty)
        {

            string[] stateprops = PlayerPrefs.GetString("PropertyState").Split(',');
            for (int i = 0; i < stateprops.Length; i += 2)
            {
                if (stateprops[i] != string.Empty && stateprops[i] != "," && stateprops[i + 1] != string.Empty && stateprops[i + 1] != ",")
                {
                    Property prop = missions[runningMission].props[stateprops[i]];
                    prop.activationValue = (prop.activationValue - Convert.ToInt32(stateprops[i + 1]));
                }
            }
        }
    }
    

    /// <summary>
    /// Queues a popup through MissionCouroutine only while a run is in progress; otherwise the
    /// message is dropped.
    /// </summary>
    public void CallMissisonCoroutine(string message) {
        if (GBL.IS_PLAYING) {
            StartCoroutine(MissionCouroutine(message));
        }
    }

    public IEnumerator CheckForMissions() {
        
        // If every mission was already complete on load, the loop never starts.
        if (runningMission == missions.Length) {
            isThreadActive = false;
        }
        while (isThreadActive) {

            // A fresh key array is built each pass and handed to the mission's own check together
            // with the 1-based mission number.
            string[] mKeys = new string[missions[runningMission].achievements.Keys.Count];
            missions[runningMission].achievements.Keys.CopyTo(mKeys, 0);
            // Counters are copied in before the check, so it sees this second's values.
            SetValues();
            if (missions[runningMission].CheckAchivement(mKeys, runningMission + 1, this)) {
                // Stored data is reloaded first, so the incremented multiplier and the zeroed
                // spend are applied to the latest saved values, with GBL changed in step.
                gameTemplate = json.ReadJsonData();
                gameTemplate.ScoreMultiplier++;
                GBL.SCORE_MULTIPLIER++;
                gameTemplate.SpendNew = 0;
                GBL.COIN_SPEND = 0;
                json.WriteJsonData(gameTemplate);
                // Completion wipes the unlocked achievements and carried progress, which belonged
                // to the finished mission.
                PlayerPrefs.SetInt("CompletedMissions", runningMission + 1);
                PlayerPrefs.SetString("CompletedAchievments", string.Empty);
                PlayerPrefs.SetString("PropertyState", string.Empty);
                runningMission++;
                if (runningMission == missions.Length) {
                    isThreadActive = false;
                    break;
                }
                // The new mission's targets are rebased on the counters as they stand now, so only
                // later progress counts.
                SetMissionPropertyInitValues();
            }
            // Clearing isSetProCalled first makes the state save run only once per game over.
            if (GBL.GAME_OVER && isSetProCalled) {
                isSetProCalled = false;
                SetPropertyStateValue();
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Polls every 0.1 s until no popup is showing and the game is not over, then shows the message
    /// for 2 s if still playing. Either way it ends after that one attempt, and while game over
    /// lasts it keeps waiting.
    /// </summary>
    IEnumerator MissionCouroutine(string message) {
        
        while (true) {
            if (!popUp.isPopup && !GBL.GAME_OVER) {
                if (GBL.IS_PLAYING) {
                    popUp.ShowPopUp (message, 2.0f);
                }
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// On first launch this seeds both keys so later reads find them; runningMission then resumes
    /// at the saved completed-mission count.
    /// </summary>
    void GetOrSetCurrentMission() {
        if (!PlayerPrefs.HasKey("CompletedMissions")) {
            PlayerPrefs.SetInt("CompletedMissions", 0);
        }

        if (!PlayerPrefs.HasKey("CompletedAchievments")) {
            PlayerPrefs.SetString("CompletedAchievments", string.Empty);
        }

        runningMission = PlayerPrefs.GetInt("CompletedMissions");
    }

    /// <summary>
    /// Pushes each property's live counter into the current mission through its SetValue, keyed by
    /// property name.
    /// </summary>
    void SetValues() {
        string[] propertyKeys = new string[missions[runningMission].props.Keys.Count];
        missions[runningMission].props.Keys.CopyTo(propertyKeys, 0);
        foreach (string key in propertyKeys) {
           
               
                int value = GetPropertyValue(missions[runningMission].props[key].type);
                missions[runningMission].SetValue(key, value);
          
        }
    }

    /// <summary>
    /// Maps a property type to its global counter. Points truncates DISTANCE toward zero through
    /// the int cast, and a type with no case yields 0.
    /// </summary>
    int GetPropertyValue(Achieve.PropertyType type) {
        int value = 0;
        switch (type) {
            case Achieve.PropertyType.Coins:
                value = GBL.COINS;
                break;
            case Achieve.PropertyType.Roll:
                value = GBL.CAR_JUMP;
                break;
            case Achieve.PropertyType.JumpDrainage:
                value = GBL.DRAINAGE_JUMP;
                break;
            case Achieve.PropertyType.JumpBarriers:
                value = GBL.BARRIERES_JUMP;
                break;
            case Achieve.PropertyType.MagicStart:
                value = GBL.MAGIC_START;
                break;
            case Achieve.PropertyType.MagnetCoins:
                value = GBL.MAGNET_COIN;
                break;
            case Achieve.PropertyType.CenterSlide:
                value = GBL.CENTER_SLIDE;
                break;
            case Achieve.PropertyType.ScoreBooster:
                value = GBL.SCORE_BOOSTER;
                break;
            case Achieve.PropertyType.Spend:
                value = GBL.COIN_SPEND;
                break;
            case Achieve.PropertyType.TruckSlide:
                value = GBL.TRUCK_SLIDE;
                break;
            case Achieve.PropertyType.Boost:
                value = GBL.ACHIEVED_BOOST_POWER;
                break;
            case Achieve.PropertyType.GoldenBoots:
                value = GBL.ACHIEVED_GOLDENBOOTS_POWER;
                break;
            case Achieve.PropertyType.Invisible:
                value = GBL.ACHIEVED_INVISIBLE_POWER;
                break;
            case Achieve.PropertyType.Magnet:
                value = GBL.ACHIEVED_MAGNETS_POWER;
                break;
            case Achieve.PropertyType.Shield:
                value = GBL.ACHIEVED_SHIELD_POWER;
                break;
            case Achieve.PropertyType.Jump:
                value = GBL.TOTAL_JUMPS;
                break;
            case Achieve.PropertyType.Slide:
                value = GBL.TOTAL_SLIDE;
                break;
            case Achieve.PropertyType.Powers:
                value = GBL.POWERUP_USED;
                break;
            case Achieve.PropertyType.Points:
                value = (int) GBL.DISTANCE;
                break;
            case Achieve.PropertyType.Jetpack:
                value = GBL.ACHIEVED_JETPACK_POWER;
                break;
            case Achieve.PropertyType.DoubleCoins:
                value = GBL.ACHIEVED_DOUBLECOINS_POWER;
                break;
            case Achieve.PropertyType.FacebookFriends:
                value = GBL.FACEBOOK_BEATED_FRIENDS;
                break;

               
        }
        return value;
    }

    /// <summary>
    /// Records each property's current counter as initialValue and adds it to activationValue, so
    /// the target becomes a count above the present reading: CAR_JUMP at 12 with a target of 50
    /// gives initialValue 12 and activationValue 62. With flag set, single-run properties keep
    /// their values.
    /// </summary>
    void SetMissionPropertyInitValues(bool flag=false) {
        string[] propertyKeys = new string[missions[runningMission].props.Keys.Count];
        missions[runningMission].props.Keys.CopyTo(propertyKeys, 0);
       
        foreach (string key in propertyKeys) {
            // Spend is skipped because COIN_SPEND is zeroed whenever a mission completes, so it
            // already starts from zero.
            if (missions[runningMission].props[key].type != Achieve.PropertyType.Spend)
            {
                if (flag && missions[runningMission].props[key].isSingleRun)
                {
                    continue;
                }

                int value = GetPropertyValue(missions[runningMission].props[key].type);
                missions[runningMission].props[key].initialValue = value;
                missions[runningMission].props[key].activationValue += value;
            }
        }
    }

    /// <summary>
    /// Builds all 15 missions from scratch, so targets start at their fixed values on each Start.
    /// Each AddProperty passes a key, starting value 0, comparison, target, counter type and
    /// single-run flag, matching Property's constructor. Each AddAchievement names an achievement
    /// and lists properties by key, so those properties must be added first. Achievement names are
    /// also the entries stored in CompletedAchievments.
    /// </summary>
    void SetMissions(){
		missions = new Achieve[15];
		for(int i=0;i<missions.Length;i++){
			missions [i] = new Achieve ();
		}

		//Set Mission 1
		missions[0].AddProperty ("500Coin", 0, ">=", 500, Achieve.PropertyType.Coins, false);
		missions[0].AddProperty ("3000Points", 0, ">=", 3000, Achieve.PropertyType.Points, false);
		missions[0].AddProperty ("1Power", 0, ">=", 1, Achieve.PropertyType.Powers, true);
		missions[0].AddAchievement("Collect 500 Coins", new List<Property>{ missions[0].props["500Coin"] });
		missions[0].AddAchievement("Score 3000 Points", new List<Property>{ missions[0].props["3000Points"] });
		missions[0].AddAchievement("Collect Any One Power In A Signle Run", new List<Property>{ missions[0].props["1Power"] });
		
		//Set Mission 2
		missions[1].AddProperty ("250Coin", 0, ">=", 250, Achieve.PropertyType.Coins, true);
		missions[1].AddProperty ("25Cars", 0, ">=", 25, Achieve.PropertyType.Roll, false);
		missions[1].AddProperty ("7500Points", 0, ">=", 7500, Achieve.PropertyType.Points, false);
		missions[1].AddAchievement("Collect 250 Coins In a Single Run", new List<Property>{ missions[1].props["250Coin"] });
		missions[1].AddAchievement("Roll Over 25 Cars", new List<Property>{ missions[1].props["25Cars"] });
		missions[1].AddAchievement("Score 7500 Points", new List<Property>{ missions[1].props["7500Points"] });

		//Set Mission 3
		missions[2].AddProperty ("3000CoinSpend", 0, ">=", 3000, Achieve.PropertyType.Spend, false);
		missions[2].AddProperty ("5TruckSlide", 0, ">=", 5, Achieve.PropertyType.TruckSlide, true);
		missions[2].AddProperty ("10CarRoll", 0, ">=", 10, Achieve.PropertyType.Roll, true);
		missions[2].AddProperty ("75Jump", 0, ">=", 75, Achieve.PropertyType.Jump, false);
		missions[2].AddAchievement("Spend 3000 Coins", new List<Property>{ missions[2].props["3000CoinSpend"] });
		// One achievement can require several properties, here two single-run counters.
		missions[2].AddAchievement("Slide Down 5 Trucks And Jump Over 10 Cars In A Single Run", new List<Property>{ missions[2].props["5TruckSlide"], missions[2].props["10CarRoll"] });
		missions[2].AddAchievement("Jump 75 Times", new List<Property>{ missions[2].props["75Jump"] });

		//Set Mission 4
		missions[3].AddProperty ("25Drainage", 0, ">=", 25, Achieve.PropertyType.JumpDrainage, false);
		missions[3].AddProperty ("2500Points", 0, ">=", 2500, Achieve.PropertyType.Points, true);
		missions[3].AddProperty ("10Power", 0, ">=", 10, Achieve.PropertyType.Powers, false);
		missions[3].AddAchievement("Jump Over 25 Drainage", new List<Property>{ missions[3].props["25Drainage"] });
		missions[3].AddAchievement("Score 2500 Points In a Single Run", new List<Property>{ missions[3].props["2500Points"] });
		missions[3].AddAchievement("Collect 10 PowerUps", new List<Property>{ missions[3].props["10Power"] });

		//Set Mission 5
		missions[4].AddProperty ("2Friends", 0, ">=", 2, Achieve.PropertyType.FacebookFriends, false);
		missions[4].AddProperty ("5000Points", 0, ">=", 5000, Achieve.PropertyType.Points, true);
		missions[4].AddProperty ("1MagicStart", 0, ">=", 1, Achieve.PropertyType.MagicStart, true);
		missions[4].AddAchievement("Beat 2 Friends", new List<Property>{ missions[4].props["2Friends"] });
		missions[4].AddAchievement("Score 5000 Points In a Single Run", new List<Property>{ missions[4].props["5000Points"] });
		missions[4].AddAchievement("Use Magic Start", new List<Property>{ missions[4].props["1MagicStart"] });

		//Set Mission 6
		missions[5].AddProperty ("50CarRoll", 0, ">=", 50, Achieve.PropertyType.Roll, false);
		missions[5].AddProperty ("1500Points", 0, ">=", 1500, Achieve.PropertyType.Points, true);
		// A "<" test against 1 is met only while the counter is still 0, here coins collected.
		missions[5].AddProperty ("0Coins", 0, "<", 1, Achieve.PropertyType.Coins, true);
		missions[5].AddProperty ("10000CoinSpend", 0, ">=", 10000, Achieve.PropertyType.Spend, false);
		missions[5].AddAchievement("Jump Over 50 Cars", new List<Property>{ missions[5].props["50CarRoll"] });
		missions[5].AddAchievement("Score 1500 Points Without Collecting Any Coins In a Single Run.", new List<Property>{ missions[5].props["1500Points"], missions[5].props["0Coins"] });
		missions[5].AddAchievement("Spend 10000 Coins", new List<Property>{ missions[5].props["10000CoinSpend"] });

		//Set Mission 7
		missions[6].AddProperty ("10000Points", 0, ">=", 10000, Achieve.PropertyType.Points, true);
		missions[6].AddProperty ("3GoldenBoots", 0, ">=", 3, Achieve.PropertyType.GoldenBoots, false);
		missions[6].AddProperty ("5Power", 0, ">=", 5, Achieve.PropertyType.Powers, true);
		missions[6].AddAchievement("Score 10000 Points In a Single Run", new List<Property>{ missions[6].props["10000Points"] });
		missions[6].AddAchievement("Get 3 Golden Boots Power Up", new List<Property>{ missions[6].props["3GoldenBoots"] });
		missions[6].AddAchievement("Collect Any 5 PowerUps In a Single Run", new List<Property>{ missions[6].props["5Power"] });


		//Set Mission 8
		missions[7].AddProperty ("15000CoinSpend", 0, ">=", 15000, Achieve.PropertyType.Spend, false);
		missions[7].AddProperty ("1ScoreBooster", 0, ">=", 1, Achieve.PropertyType.ScoreBooster, false);
		missions[7].AddProperty ("1500Coins", 0, ">=", 1500, Achieve.PropertyType.Coins, true);
		missions[7].AddAchievement("Spend 15000 Coins", new List<Property>{ missions[7].props["15000CoinSpend"] });
		missions[7].AddAchievement("Use 1 ScoreBooster", new List<Property>{ missions[7].props["1ScoreBooster"] });
		missions[7].AddAchievement("Collect 1500 Coins In a Single Run", new List<Property>{ missions[7].props["1500Coins"] });

		//Set Mission 9
		missions[8].AddProperty ("15TruckSlide", 0, ">=", 15, Achieve.PropertyType.TruckSlide, true);
		missions[8].AddProperty ("45CarJump", 0, ">=", 45, Achieve.PropertyType.Roll, true);
		// Keys must be unique within a mission but may repeat across missions, as 1MagicStart and
		// 10Power do.
		missions[8].AddProperty ("1MagicStart", 0, ">=", 1, Achieve.PropertyType.MagicStart, false);
		missions[8].AddProperty ("5Magnet", 0, ">=", 5, Achieve.PropertyType.Magnet, false);
		missions[8].AddAchievement("Slide 15 Trucks And Jump Over 45 Cars In a Single Run", new List<Property>{ missions[8].props["15TruckSlide"], missions[8].props["45CarJump"] });
		missions[8].AddAchievement("Use 1 Magic Start", new List<Property>{ missions[8].props["1MagicStart"] });
		missions[8].AddAchievement("Collect 5 Magnet Power", new List<Property>{ missions[8].props["5Magnet"] });

		//Set Mission 10
		missions[9].AddProperty ("50000Points", 0, ">=", 50000, Achieve.PropertyType.Points, false);
		missions[9].AddProperty ("10DrainageJump", 0, ">=", 10, Achieve.PropertyType.JumpDrainage, true);
		missions[9].AddProperty ("15Power", 0, ">=", 15, Achieve.PropertyType.Powers, false);
		missions[9].AddAchievement("Score 50000 Points", new List<Property>{ missions[9].props["50000Points"] });
		missions[9].AddAchievement("Jump Over 10 Drainages In a Single Run", new List<Property>{ missions[9].props["10DrainageJump"] });
		missions[9].AddAchievement("Collect 15 PowerUps", new List<Property>{ missions[9].props["15Power"] });

		//Set Mission 11
		missions[10].AddProperty ("25000Points", 0, ">=", 25000, Achieve.PropertyType.Points, true);
		missions[10].AddProperty ("25000CoinSpend", 0, ">=", 25000, Achieve.PropertyType.Spend, false);
		missions[10].AddProperty ("1000MagnetCoin", 0, ">=", 1000, Achieve.PropertyType.MagnetCoins, false);
		missions[10].AddAchievement("Score 25000 Points In a Single Run", new List<Property>{ missions[10].props["25000Points"] });
		missions[10].AddAchievement("Spend 25000 Coins", new List<Property>{ missions[10].props["25000CoinSpend"] });
		missions[10].AddAchievement("Collect 1000 Coins With Use Of Magnet", new List<Property>{ missions[10].props["1000MagnetCoin"] });

		//Set Mission 12
		missions[11].AddProperty ("15000Points", 0, ">=", 15000, Achieve.PropertyType.Points, true);
		missions[11].AddProperty ("0Jump", 0, "<", 1, Achieve.PropertyType.Jump, true);
		missions[11].AddProperty ("50000Coins", 0, ">=", 50000, Achieve.PropertyType.Coins, false);
		missions[11].AddProperty ("35000CoinSpend", 0, ">=", 35000, Achieve.PropertyType.Spend, false);
		missions[11].AddAchievement("Score 15000 Points Without Jump In a Single Run", new List<Property>{ missions[11].props["15000Points"], missions[11].props["0Jump"] });
		missions[11].AddAchievement("Collect 50000 Coins", new List<Property>{ missions[11].props["50000Coins"] });
		missions[11].AddAchievement("Spend 35000 Coins", new List<Property>{ missions[11].props["35000CoinSpend"] });

		//Set Mission 13
		missions[12].AddProperty ("8JetPack", 0, ">=", 8, Achieve.PropertyType.Jetpack, false);
		missions[12].AddProperty ("100CenterSlide", 0, ">=", 100, Achieve.PropertyType.CenterSlide, true);
		missions[12].AddProperty ("10Power", 0, ">=", 10, Achieve.PropertyType.Powers, true);
		missions[12].AddAchievement("Collect 8 Rocket Glider PowerUps", new List<Property>{ missions[12].props["8JetPack"] });
		missions[12].AddAchievement("Slide 100 Times In Center of The Road In a Single Run", new List<Property>{ missions[12].props["100CenterSlide"] });
		missions[12].AddAchievement("Collect 10 Powers in a Single Run", new List<Property>{ missions[12].props["10Power"] });

		//Set Mission 14
		missions[13].AddProperty ("150Jump", 0, ">=", 150, Achieve.PropertyType.Jump, true);
		missions[13].AddProperty ("12Invisible", 0, ">=", 12, Achieve.PropertyType.Invisible, false);
		missions[13].AddProperty ("25000Points", 0, ">=", 25000, Achieve.PropertyType.Points, false);
		missions[13].AddProperty ("0Powers", 0, "<", 1, Achieve.PropertyType.Powers, false);
		missions[13].AddAchievement("Jump 150 Times In a Single Run", new List<Property>{ missions[13].props["150Jump"] });
		missions[13].AddAchievement("Collect 12 Invisible PowerUps", new List<Property>{ missions[13].props["12Invisible"] });
		missions[13].AddAchievement("Score 25000 Points Without Using Any PowerUps", new List<Property>{ missions[13].props["25000Points"], missions[13].props["0Powers"] });

		//Set Mission 15
		missions[14].AddProperty ("250000Points", 0, ">=", 250000, Achieve.PropertyType.Points, true);
		missions[14].AddProperty ("45000Points", 0, ">=", 45000, Achieve.PropertyType.Points, true);
		missions[14].AddProperty ("0Jump", 0, "<", 1, Achieve.PropertyType.Jump, true);
		missions[14].AddProperty ("100Powers", 0, ">=", 100, Achieve.PropertyType.Powers, false);
		missions[14].AddAchievement("Score 250000 Points In a Single Run", new List<Property>{ missions[14].props["250000Points"] });
		missions[14].AddAchievement("Score 45000 Points Without Any Jump In a Single Run", new List<Property>{ missions[14].props["45000Points"], missions[14].props["0Jump"] });
		missions[14].AddAchievement("Get 100 PowerUps", new List<Property>{ missions[14].props["100Powers"] });
	}

    /// <summary>
    /// Zeroes the global counter for a type, matching GetPropertyValue case for case; Points resets
    /// DISTANCE.
    /// </summary>
    void SetPropertyValue(Achieve.PropertyType type)
    {
        switch (type)
        {
            case Achieve.PropertyType.Coins:
                GBL.COINS = 0;
                break;
            case Achieve.PropertyType.Roll:
                GBL.CAR_JUMP = 0;
                break;
            case Achieve.PropertyType.JumpDrainage:
                GBL.DRAINAGE_JUMP = 0;
                break;
            case Achieve.PropertyType.JumpBarriers:
                GBL.BARRIERES_JUMP = 0;
                break;
            case Achieve.PropertyType.MagicStart:
                GBL.MAGIC_START = 0;
                break;
            case Achieve.PropertyType.MagnetCoins:
                GBL.MAGNET_COIN = 0;
                break;
            case Achieve.PropertyType.CenterSlide:
                GBL.CENTER_SLIDE = 0;
                break;
            case Achieve.PropertyType.ScoreBooster:
                GBL.SCORE_BOOSTER = 0;
                break;
            case Achieve.PropertyType.Spend:
                GBL.COIN_SPEND = 0;
                break;
            case Achieve.PropertyType.TruckSlide:
                GBL.TRUCK_SLIDE = 0;
                break;
            case Achieve.PropertyType.Boost:
                GBL.ACHIEVED_BOOST_POWER = 0;
                break;
            case Achieve.PropertyType.GoldenBoots:
                GBL.ACHIEVED_GOLDENBOOTS_POWER = 0;
                break;
            case Achieve.PropertyType.Invisible:
                GBL.ACHIEVED_INVISIBLE_POWER = 0;
                break;
            case Achieve.PropertyType.Magnet:
                GBL.ACHIEVED_MAGNETS_POWER = 0;
                break;
            case Achieve.PropertyType.Shield:
                GBL.ACHIEVED_SHIELD_POWER = 0;
                break;
            case Achieve.PropertyType.Jump:
                GBL.TOTAL_JUMPS = 0;
                break;
            case Achieve.PropertyType.Slide:
                GBL.TOTAL_SLIDE = 0;
                break;
            case Achieve.PropertyType.Powers:
                GBL.POWERUP_USED = 0;
                break;
            case Achieve.PropertyType.Points:
                GBL.DISTANCE = 0;
                break;
            case Achieve.PropertyType.Jetpack:
                GBL.ACHIEVED_JETPACK_POWER = 0;
                break;
            case Achieve.PropertyType.DoubleCoins:
                GBL.ACHIEVED_DOUBLECOINS_POWER = 0;
                break;
            case Achieve.PropertyType.FacebookFriends:
                GBL.FACEBOOK_BEATED_FRIENDS = 0;
                break;


        }
        
    }
      
    
}

    /// <summary>
    /// One counter condition: value is compared with activationValue using the operator string in
    /// activation. initialValue is the counter reading the target was rebased on, and isSingleRun
    /// marks conditions whose progress Missions does not carry between runs.
    /// </summary>
    public class Property{
        private string _name;
        private bool _isSingleRun;
        private int _value;
        private string _activation;
        private int _activationValue;
        private int _initialValue;
        private Achieve.PropertyType _type;

        public Property(string name,int initialValue,string activation,int activationValue,Achieve.PropertyType type,bool isSingleRun){
            this.isSingleRun = isSingleRun;
            this.type = type;
            this.name = name;
            this.initialValue = initialValue;
            this.activation = activation;
            this.activationValue = activationValue;
        }

        public string name{
            get{
                return _name;
            }
            set{
                _name = value;
            }
        }
        
        public bool isSingleRun{
            get{
                return _isSingleRun;
            }
            set{
                _isSingleRun = value;
            }
        }

        public int value{
            get{
                return _value;
            }
            set{
                _value = value;
            }
        }

        public string activation{
            get{
                return _activation;
            }
            set{
                _activation = value;
            }
        }

        public int activationValue{
            get{
                return _activationValue;
            }
            set{
                _activationValue = value;
            }
        }

        public int initialValue{
            get{
                return _initialValue;
            }
            set{
                _initialValue = value;
            }
        }

        public Achieve.PropertyType type{
            get{
                return _type;
            }
            set{
                _type = value;
            }
        }

        /// <summary>
        /// Returns value to the rebase point, not to zero.
        /// </summary>
        public void Reset(){
            value = initialValue;
        }

        /// <summary>
        /// Compares value with activationValue using the stored operator; for example "&gt;=" with
        /// value 75 and activationValue 75 gives true. Any other operator string gives false.
        /// </summary>
        public bool isActive(){
            bool active = false;
            switch(activation){
                case ">":
                    active = (value > activationValue);
                    break;
                case ">=":
                    active = (value >= activationValue);
                    break;
                case "<":
                    active = (value < activationValue);
                    break;
                case "<=":
                    active = (value <= activationValue);
                    break;
                case "==":
                    active = (value == activationValue);
                    break;
            }
            return active;
        }
    }
