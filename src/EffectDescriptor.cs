/// <summary>
/// What a power-up effect does to the car it is on, for how long. maxVel and drift multiply the
/// car's top speed and wheel grip; the Set calls keep the car's own values and the Recover calls
/// give them back when the effect ends.
/// </summary>
public class EffectDescriptor
{
    public float time;
    public float maxVel = 1;
    public float drift = 1;
    public float frontFriction;
    public float forwardFriction;
    public bool damage;
    public bool turbo;
    public int coinMultipliter = 1;

    private float oldMaxVel;
    private float oldDrift;

    /// <summary>
    /// Keeps the car's top speed and returns the factor to apply to it.
    /// </summary>
    public float SetMaxVel(float vel)
    {
        oldMaxVel = vel;
        return maxVel;
    }

    public float RecoverMaxVel()
    {
        return oldMaxVel;
    }

    /// <summary>
    /// Keeps the rear wheels' sideways stiffness and returns the factor to apply to it.
    /// </summary>
    public float SetDrift(float stiffness)
    {
        oldDrift = stiffness;
        return drift;
    }

    public float RecoverDrift()
    {
        return oldDrift;
    }
}
