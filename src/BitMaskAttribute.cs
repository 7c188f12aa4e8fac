/// <summary>
/// Shows an enum field in the inspector as a set of flags of the given enum type.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class BitMaskAttribute : System.Attribute
{
	public System.Type propType;

	public BitMaskAttribute(System.Type aType)
	{
		propType = aType;
	}
}
