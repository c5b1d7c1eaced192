/// <summary>
/// Five environment kinds of a level, with fixed values 0 through 4.
/// </summary>
public enum EnvObjLevelType
{
	MOUNTAINS	= 0,
	TUNNEL		= 1,
	CANYON		= 2,
	WINTER		= 3,
	SAND		= 4
}
