/// <summary>
/// Holds the clip name that the language file gives one audio entry.
/// </summary>
public class LocationAudio {
    public string id;
    public string location;
}
