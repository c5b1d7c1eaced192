/// <summary>
/// Nests enum FX, naming nine effects with fixed, gapped integer values.
/// </summary>
public class FXDatabase
{
	public enum FX
	{
		TNT					= 0,
		BEAR_TRAP			= 3,
		CACTUS				= 5,
		ROCK_OBS			= 7,
		PIANO_OBS			= 8,
		CREDIT_PICKUP		= 10,
		POWER_SPEED			= 12,
		POWER_MINI_COYOTE	= 15,
		POWER_FUEL			= 16
	}
}
