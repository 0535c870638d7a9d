/// <summary>
/// Audio pick sub item mode.
/// </summary>
public enum AudioPickSubItemMode
{
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,        
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously    
}
/// <summary>
/// Audio sub item type.
/// </summary>
public enum AudioSubItemType
{
    Clip,
    Item
}
