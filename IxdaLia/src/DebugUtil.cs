/// <summary>
/// Debug switches. With isDebug every world and level is open.
/// </summary>
public static class DebugUtil
{
	public static bool isDebug = false;
}
