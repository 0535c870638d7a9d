/*
 * Shares state between scripts as public static fields. These hold manager references, name tables
 * for roads, power-ups and vehicles, run flags and per-run counters. Each power-up also has an on
 * flag, an achieved count and a duration, and most have an off time. Scripts read and write these
 * fields directly, with no locking or change notification. Being static, the values outlive scene
 * loads and runs until some code resets them.
 */
using UnityEngine;

public class GBL : MonoBehaviour {
	public static GameManager GAME_MANAGER;
    public static PMG P_M_G;
    public static Missions MISSIONS;
    public static Tutorial tutorial;
    /// <summary>
    /// These arrays are mutable, so reordering or removing an entry shifts the index of every later
    /// entry for any code that indexes them.
    /// </summary>
    public static string[] ROADS = { "Road1", "Road2", "Road3", "Road4", "Road5", "Road7","Road8" };
    public static string[] POWER_UPS = { "Magnet", "Boost","Invisible","DoubleCoin","GoldenBoots","JetPack" };
    public static string[] CAR = {"Sedan","Car","Compact","Van"};
    public static string[] BUS = {"Bus","Bus1"};
    public static bool IS_ACC = false;
    public static int PATH_COUNT = 0;
    public static bool START_PATH = false;
    /// <summary>
    /// CoinHit ignores every pickup while this is true.
    /// </summary>
    public static bool GAME_OVER = false;
    public static bool IS_PLAYING = false;
    public static bool IS_SETDATA_CALLED = false;
    public static float PLAYER_SPEED = 0.0f;
    public static bool IS_TUTORIAL_ON = false;
    public static int TUTORIAL_ROAD = 0;
    public static bool IS_RIGHT = false;
    public static bool IS_LEFT = false;
    public static bool IS_UP = false;
    public static bool IS_DOWN = false;
    
    public static bool DESPAWNER = false;


    public static bool IS_RESTARTED = false;
    public static bool IS_UPGRADES = false;

    public static bool IS_GAMEOVER_FACEBOOK = false;
    public static bool IS_PLAYER_FALL_IN_PIT = false;

    /// <summary>
    /// As statics, these per-run figures keep the previous run's values until they are reset.
    /// </summary>
    public static float DISTANCE=0f;
	public static int TIME = 0;
    public static int COINS = 0;
    public static int COINS_VALUE = 0;
    public static int POWERUP_USED = 0;
    /// <summary>
    /// It has no initializer, so it starts at 0. CoinHit adds 2×this value per coin, so coins add
    /// nothing to the counters until it is set.
    /// </summary>
    public static int SCORE_MULTIPLIER;


    public static int LEVEL_EFFICIENCY = 0;
    public static int TOTAL_JUMPS = 0;
    public static int TOTAL_SLIDE = 0;

    public static int DRAINAGE_JUMP = 0;
    public static int BARRIERES_JUMP = 0;
    public static int COIN_SPEND = 0;

    public static int TRUCK_SLIDE = 0;
    public static int MAGIC_START = 0;
    public static int MAGNET_COIN = 0;
    public static int CENTER_SLIDE = 0;
    public static int SCORE_BOOSTER = 0;
    public static int CAR_JUMP = 0;

    public static int ACHIEVED_HEAD_START_POWER = 0;
    public static int ACHIEVED_SCORE_BOOSTER_POWER = 0;

    /// <summary>
    /// CoinHit compares this with Time.time to decide whether the next coin raises the pitch or
    /// resets it. The pitch itself starts at 0.
    /// </summary>
    public static float COIN_COLLECT_TIME = 0;
    public static float COIN_COLLECT_PITCH;
    public static bool IS_MAGNET_ON = false;
    public static float MAGNET_OFF_TIME = 0;
    public static int ACHIEVED_MAGNETS_POWER = 0;
    public static float MAGNET_POWER_UP_TIME = 10f;


    public static bool IS_BOOST_ON = false;
    public static float BOOST_OFF_TIME = 0;
    public static int ACHIEVED_BOOST_POWER = 0;
    public static float BOOST_POWER_UP_TIME = 10f;


    public static bool IS_INVISIBLE_ON = false;
    public static float INVISIBLE_OFF_TIME = 0;
    public static int ACHIEVED_INVISIBLE_POWER = 0;
    public static float INVISIBLE_POWER_UP_TIME = 10f;


    public static bool IS_DOUBLECOINS_ON = false;
    public static float DOUBLECOINS_OFF_TIME = 0;
    public static int ACHIEVED_DOUBLECOINS_POWER = 0;
    public static float DOUBLECOINS_POWER_UP_TIME = 10f;


    public static bool IS_GOLDENBOOTS_ON = false;
    public static float GOLDENBOOTS_OFF_TIME = 0;
    public static int ACHIEVED_GOLDENBOOTS_POWER = 0;
    public static float GOLDENBOOTS_POWER_UP_TIME = 10f;

    public static bool IS_JETPACK_ON = false;
    public static int ACHIEVED_JETPACK_POWER = 0;
    /// <summary>
    /// Jetpack has no off-time field, unlike the power-ups above, and a duration of 15 instead of
    /// 10.
    /// </summary>
    public static float JETPACK_POWER_UP_TIME = 15f;

    public static bool IS_SHIELD_ON = false;
    public static int SHIELD_VALUE = 0;
    public static int SHIELD_OFF_VALUE = 0;
    public static int ACHIEVED_SHIELD_POWER = 0;

    public static int FACEBOOK_BEATED_FRIENDS;
    public static bool IS_HEAD_START_ON;



    public static string curentPlayer="MainThief";

    public static int HEAD_START_TIME = 20;
	   public static int POWERUP_PLACEMENT=800;
	   public static PopUp popUp;
    public static bool IS_PRODUCTS_RECEIVED = false;
    public static bool IS_SHOW_ADD = false;

}
