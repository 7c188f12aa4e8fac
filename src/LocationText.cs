/// <summary>
/// One localized string with its optional font name and size, -1 when none is given.
/// </summary>
public class LocationText {
    public string text;
    public string font;
    public int size=-1;
}
