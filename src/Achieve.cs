/*
 * Tracks named properties and named achievements built from lists of those properties, and unlocks
 * an achievement once every one of its properties reports active. Callers register properties and
 * achievements, change property values through SetValue, and then call CheckAchivement with a
 * mission's achievement names. Each newly unlocked achievement triggers a mission message and is
 * added to a comma-separated PlayerPrefs string. Achievement keeps the name, the property list and
 * an unlocked flag that stops it being checked again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achieve
{
    public const string GRATER_THEN            = ">";
    public const string GRATER_THEN_OR_EQUALS  = ">=";
    public const string LESS_THEN              = "<";
    public const string LESS_THEN_OR_EQUALS    = "<=";
    public const string EQUALS                 = "==";

    public enum PropertyType
    {
        FacebookFriends,
        Jump,
        Roll,
        Slide,
        JumpDrainage,
        JumpBarriers,
        MagicStart,
        MagnetCoins,
        CenterSlide,
        ScoreBooster,
        TruckSlide,
        Coins,
        Points,
        Powers,
        Magnet,
        Boost,
        Invisible,
        GoldenBoots,
        Shield,
        DoubleCoins,
        Jetpack,
        Spend
    };

    public PopUp popUp;
    private Dictionary<string, Property> _props;
    private Dictionary<string, Achievement> _achievements;

    public Achieve()
    {
        this.props = new Dictionary<string, Property>();
        this.achievements = new Dictionary<string, Achievement>();
    }

    public Dictionary<string, Property> props
    {
        get { return _props; }
        set { _props = value; }
    }

    public Dictionary<string, Achievement> achievements
    {
        get { return _achievements; }
        set { _achievements = value; }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the name is already registered.
    /// </summary>
    public void AddProperty( string name, int initialValue, string activationMode, int activationValue, PropertyType type, bool isSingleRun )
    {
        props.Add(name, new Property(name, initialValue, activationMode, activationValue, type, isSingleRun));
    }

    /// <summary>
    /// The list is stored by reference, so later changes to it change the achievement.
    /// </summary>
    public void AddAchievement(string name, List<Property> prop)
    {
        Achievement achievement = new Achievement(name, prop);
        achievements.Add(name, achievement);
    }

    /// <summary>
    /// An unknown property name throws KeyNotFoundException from the indexer.
    /// </summary>
    public int GetValue( string prop )
    {
        return props[prop].value;
    }

    public void SetValue( string prop, int val )
    {
        props[prop].value = val;
    }
   
    /// <summary>
    /// Returns true only if none of the achievements that are still locked has an inactive
    /// property. Already-unlocked achievements never make the result false. For example, with names
    /// {A, B}, where A is unlocked and B has one inactive property, the result is false and A is
    /// skipped.
    /// </summary>
    public bool CheckAchivement(string[] names, int runningMission, Missions mission)
    {
        bool unlockedAchievements = true;

        for( int key = 0; key < names.Length; key++ )
        {
            Achievement achieve = achievements[names[key]];

            if( achieve.unlocked == false )
            {
                bool isPropsActivated = true;

                // There is no break, so isActive is called on every property even after one fails.
                for( int i = 0; i < achieve.props.Count; i++ )
                {
                    if( achieve.props[i].isActive() == false )
                    {
                        isPropsActivated = false;
                        unlockedAchievements = false;
                    }
                }

                if( isPropsActivated == true )
                {
                    string temp = "Mission " + runningMission + "\n\n" + achieve.name + "\n\nMission Completed!!!";
                    mission.CallMissisonCoroutine(temp);
                    // This reads, appends to and writes back the saved list. A missing key reads
                    // as empty, so the first save stores just "A" and the next stores "A,B".
                    PlayerPrefs.SetString("CompletedAchievments", SetAchievments(PlayerPrefs.GetString("CompletedAchievments"), names[key]));

                    // Set only after saving, so a later check skips this achievement and does not
                    // save or announce it twice.
                    achieve.unlocked = true;
                }
            }
        }
        return unlockedAchievements;
    }

    private string SetAchievments(string oldAchievments, string key)
    {
        if (oldAchievments == string.Empty)
            return key;
        else
            return oldAchievments + "," + key;
    }

    /// <summary>
    /// A string counts only if its key is present with a non-null value. A List&lt;Property&gt;
    /// always returns false, and any other object returns true.
    /// </summary>
    private bool CheckPropertyExists( object prop )
    {
        if( prop is string )
        {
            if( !props.ContainsKey((string)prop) || props[(string)prop] == null )
            {
                return false;
            }
        }
        else if( prop is List<Property> )
        {
            return false;
        }

        return true;
    }
}

public class Achievement
{
    private string _name;
    private List<Property> _props;
    private bool _unlocked;

    public Achievement( string name, List<Property> props )
    {
        this._name = name;
        this._props = props;
        // Every achievement starts locked, whatever its properties hold.
        this.unlocked = false;
    }

    public string name
    {
        get { return _name; }
    }

    public List<Property> props
    {
        get { return _props; }
    }

    public bool unlocked
    {
        get { return _unlocked; }
        set { _unlocked = value; }
    }

    public override string ToString()
    {
        return "[Achievement : " + name + "]";
    }
}
