namespace AnimationOrTween
{
    /// <summary>
    /// When should the interaction events be triggered?
    /// </summary>

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    /// <summary>
    /// Which direction should the animation play?
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Toggle is 0, so it is the default for an unset field.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Should we disable the game object after playing?
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// The signs match Direction: -1 pairs with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// What to do if the target game object is currently disabled?
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// DoNothing is 0, so it is the default for an unset field.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
