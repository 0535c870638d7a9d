/*
 * Holds saved game data in private fields, each exposed by a public property with a bare setter
 * and getter. There are no methods, no validation and no defaults beyond the C# ones. The values
 * cover per-run figures such as coins and score, running totals and records, power-up times,
 * upgrade values and slider values, audio and tutorial switches, item counts and avatar unlocks.
 * Any code that saves or loads it must copy each property one by one, and nothing here keeps
 * related values consistent with each other.
 */
using System.Collections.Generic;

/// <summary>
/// Class to keep data in save/load game.
/// </summary>

public class CityRunnerDataTemplate
{
	#region Private Members
  
	/// <summary>
	/// Strings start as null, not empty, until set.
	/// </summary>
	private string _version;
	private string _playerName;
	/// <summary>
	/// Ints default to 0 and floats to 0f, so a freshly built instance reads as all zero until it
	/// is filled.
	/// </summary>
	private int _coinsCollected;
	private int _coinsValue;
	private int _distanceTravelled;
	private int _timeElapsed;
	private int _gameScore;


	/// <summary>
	/// Nothing links these totals to the per-run fields above, so a caller must add to them itself.
	/// Int sums past 2,147,483,647 wrap to negative in an unchecked build.
	/// </summary>
	private int _lifetimeCoins;
	private int _totalCoins;
	private int _lifetimeDistance;
    private int _bestScore;
    private int _highestCoins;
    private int _longestDistance;

    private int _powerUpsUsed;
    private int _mostPowerUpsUsed;

    private int _magnetPowerUpTime;
    private int _boostPowerUpTime;
    private int _invisiblePowerUpTime;
    private int _doubleCoinsPowerUpTime;
    private int _goldenBootsPowerUpTime;
    private int _jetpackPowerUpTime;
    private int _shieldOffValue;

    private int _scoreMultiplier;

    private int _boostUpgradeValue;
    private int _magnetUpgradeValue;
    private int _invisibleUpgradeValue;
    private int _doubleCoinsUpgradeValue;
    private int _pickupSpawnUpgradeValue;
    private int _goldenBootsUpgradeValue;
    private int _scoreMultiplierUpgradeValue;
    private int _jetpackUpgradeValue;

    private int _pickupSpawnDistance;

    /// <summary>
    /// Slider values are floats while the matching upgrade values are ints, and the class converts
    /// between neither.
    /// </summary>
    private float _boostSliderValue;
    private float _magnetSliderValue;
    private float _invisibleSliderValue;
    private float _doubleCoinsSliderValue;
    private float _pickupSpawnSliderValue;
    private float _scoreMultiplierSliderValue;
    private float _goldenBootsSliderValue;
    private float _jetpackSliderValue;

	/// <summary>
	/// Bools default to false, so a new instance has music, sound and tutorial off until they are
	/// set.
	/// </summary>
	private bool _musicValue;
	private bool _soundValue;
	private bool _isTutorialOn;

	/// <summary>
	/// Holds a reference, not a copy, and is null until assigned.
	/// </summary>
	private List<int> _av;

	private int _headStartCount;
	private int _scoreBoosterCount;
    private int _spendNew;

	/// <summary>
	/// Unlock flags start false, and nothing here checks CurrentAvatar against them, so the name of
	/// a locked avatar can still be stored.
	/// </summary>
	private bool _isAvatarFatThiefUnlocked;
	private bool _isAvatarThinGirlThiefUnlocked;
	private bool _isAvatarThinThiefUnlocked;

	private string _currentAvatar;
 
	#endregion

	#region Public Properties

	/// <summary>
	/// Every property is a plain pass-through, so negative counts, NaN sliders or null strings are
	/// stored as given.
	/// </summary>
	public string Version {
		set { _version = value; }
		get { return _version; }
	}

	public string PlayerName {
		set { _playerName = value; }
		get { return _playerName; }
	}

	public int CoinsCollected {
		set { _coinsCollected = value; }
		get { return _coinsCollected; }
	}

	public int CoinsValue {
		set { _coinsValue = value; }
		get { return _coinsValue; }
	}

	/// <summary>
	/// Being an int, a fractional distance must be cast or rounded by the caller before it is
	/// stored.
	/// </summary>
	public int DistanceTravelled {
		set { _distanceTravelled = value; }
		get { return _distanceTravelled; }
	}

	public int TimeElapsed {
		set { _timeElapsed = value; }
		get { return _timeElapsed; }
	}

	public int GameScore {
		set { _gameScore = value; }
		get { return _gameScore; }
	}

	public int LifetimeCoins {
		set { _lifetimeCoins = value; }
		get { return _lifetimeCoins; }
	}

	public int TotalCoins {
		set { _totalCoins = value; }
		get { return _totalCoins; }
	}

	public int LifetimeDistance {
		set { _lifetimeDistance = value; }
		get { return _lifetimeDistance; }
	}

	/// <summary>
	/// The setter overwrites unconditionally, so assigning a lower score replaces a higher one; the
	/// class never compares records with run values.
	/// </summary>
	public int BestScore {
		set { _bestScore = value; }
		get { return _bestScore; }
	}

	public int HighestCoins {
		set { _highestCoins = value; }
		get { return _highestCoins; }
	}
	
	public int LongestDistance {
		set { _longestDistance = value; }
		get { return _longestDistance; }
	}

    public int PowerUpsUsed
    {
        set { _powerUpsUsed = value; }
        get { return _powerUpsUsed; }
    }

    public int MostPowerUpsUsed
    {
        set { _mostPowerUpsUsed = value; }
        get { return _mostPowerUpsUsed; }
    }

    /// <summary>
    /// Times are whole numbers here, so a fractional duration needs a cast before it is stored.
    /// </summary>
    public int MagnetPowerUpTime
    {
        set { _magnetPowerUpTime = value; }
        get { return _magnetPowerUpTime; }
    }

    public int BoostPowerUpTime
    {
        set { _boostPowerUpTime = value; }
        get { return _boostPowerUpTime; }
    }

    public int InvisiblePowerUpTime
    {
        set { _invisiblePowerUpTime = value; }
        get { return _invisiblePowerUpTime; }
    }

    public int DoubleCoinsPowerUpTime
    {
        set { _doubleCoinsPowerUpTime = value; }
        get { return _doubleCoinsPowerUpTime; }
    }

    public int GoldenBootsPowerUpTime
    {
    	set { _goldenBootsPowerUpTime = value; }
    	get { return _goldenBootsPowerUpTime; }
    }

    public int JetpackPowerUpTime
    {
        set { _jetpackPowerUpTime = value; }
        get { return _jetpackPowerUpTime; }
    }

    public int ShieldOffValue
    {
        set { _shieldOffValue = value; }
        get { return _shieldOffValue; }
    }

    public int ScoreMultiplier
    {
        set { _scoreMultiplier = value; }
        get { return _scoreMultiplier; }
    }

    public int BoostUpgradeValue
    {
        set { _boostUpgradeValue = value; }
        get { return _boostUpgradeValue; }
    }

    public int MagnetUpgradeValue
    {
        set { _magnetUpgradeValue = value; }
        get { return _magnetUpgradeValue; }
    }

    public int InvisibleUpgradeValue
    {
        set { _invisibleUpgradeValue = value; }
        get { return _invisibleUpgradeValue; }
    }

    public int DoubleCoinsUpgradeValue
    {
        set { _doubleCoinsUpgradeValue = value; }
        get { return _doubleCoinsUpgradeValue; }
    }

    public int PickupSpawnUpgradeValue
    {
        set { _pickupSpawnUpgradeValue = value; }
        get { return _pickupSpawnUpgradeValue; }
    }

    public int GoldenBootsUpgradeValue
    {
    	set { _goldenBootsUpgradeValue = value; }
    	get { return _goldenBootsUpgradeValue; }
    }

    public int ScoreMultiplierUpgradeValue
    {
    	set { _scoreMultiplierUpgradeValue = value; }
    	get { return _scoreMultiplierUpgradeValue; }
    }

    public int JetpackUpgradeValue
    {
        set { _jetpackUpgradeValue = value; }
        get { return _jetpackUpgradeValue; }
    }

    public int PickupSpawnDistance
    {
    	set { _pickupSpawnDistance = value; }
    	get { return _pickupSpawnDistance; }
    }

    public float BoostSliderValue
    {
        set { _boostSliderValue = value; }
        get { return _boostSliderValue; }
    }

    public float MagnetSliderValue
    {
        set { _magnetSliderValue = value; }
        get { return _magnetSliderValue; }
    }

    public float InvisibleSliderValue
    {
        set { _invisibleSliderValue = value; }
        get { return _invisibleSliderValue; }
    }

    public float DoubleCoinsSliderValue
    {
        set { _doubleCoinsSliderValue = value; }
        get { return _doubleCoinsSliderValue; }
    }

    public float PickupSpawnSliderValue
    {
        set { _pickupSpawnSliderValue = value; }
        get { return _pickupSpawnSliderValue; }
    }

    public float ScoreMultiplierSliderValue
    {
    	set { _scoreMultiplierSliderValue = value; }
    	get { return _scoreMultiplierSliderValue; }
    }

    public float GoldenBootsSliderValue
    {
    	set { _goldenBootsSliderValue = value; }
    	get { return _goldenBootsSliderValue; }
    }

    public float JetpackSliderValue
    {
        set { _jetpackSliderValue = value; }
        get { return _jetpackSliderValue; }
    }

	public bool MusicValue {
		set { _musicValue = value; }
		get { return _musicValue; }
	}

	public bool SoundValue {
		set { _soundValue = value; }
		get { return _soundValue; }
	}

	public bool IsTutorialOn {
		set { _isTutorialOn = value; }
		get { return _isTutorialOn; }
	}

	/// <summary>
	/// The getter returns the stored list instance itself, so a caller that adds or removes items
	/// changes the saved data directly. The setter keeps whatever reference it is given, including
	/// null.
	/// </summary>
	public List<int> av {
		set { _av = value; }
		get { return _av; }
	}

	/// <summary>
	/// These counts accept any int, including negatives; nothing here guards them.
	/// </summary>
	public int HeadStartCount {
		set { _headStartCount = value; }
		get { return _headStartCount; }
	}
	
	public int ScoreBoosterCount {
		set { _scoreBoosterCount = value; }
		get { return _scoreBoosterCount; }
	}

        public int SpendNew {
		set { _spendNew = value; }
		get { return _spendNew; }
	}

	public bool IsAvatarFatThiefUnlocked {
		set { _isAvatarFatThiefUnlocked = value; }
		get { return _isAvatarFatThiefUnlocked; }
	}

	public bool IsAvatarThinGirlThiefUnlocked {
		set { _isAvatarThinGirlThiefUnlocked = value; }
		get { return _isAvatarThinGirlThiefUnlocked; }
	}

	public bool IsAvatarThinThiefUnlocked {
		set { _isAvatarThinThiefUnlocked = value; }
		get { return _isAvatarThinThiefUnlocked; }
	}

	public string CurrentAvatar {
		set { _currentAvatar = value; }
		get { return _currentAvatar; }
	}
	
	#endregion

}
