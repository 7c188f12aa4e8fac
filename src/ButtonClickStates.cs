/// <summary>
/// The press states a BasicButton goes through. RollOver is a press that moved onto the button,
/// RoolOff one that left it; EndPressRollOver is the release of a rolled-over press.
/// </summary>
public enum ButtonClickStates
{
    Normal,
    StartPress,
    Press,
    RollOver,
    RoolOff,
    EndPress,
    EndPressRollOver
}
