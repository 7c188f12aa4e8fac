/// <summary>
/// Volume of the race's own sound effects, on top of the player's sound setting.
/// </summary>
public static class SoundEffectInGame
{
    public static float Volume = 1;
}
