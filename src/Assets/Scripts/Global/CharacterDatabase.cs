/// <summary>
/// Holds the Upgrades enum, whose only entry MAX_SPEED is 0.
/// </summary>
public class CharacterDatabase
{
	public enum Upgrades
	{
		MAX_SPEED	= 0
	}
}
