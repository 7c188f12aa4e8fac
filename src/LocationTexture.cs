/// <summary>
/// Holds the texture name that the language file gives one texture entry.
/// </summary>
public class LocationTexture {
    public string id;
    public string location;
}
