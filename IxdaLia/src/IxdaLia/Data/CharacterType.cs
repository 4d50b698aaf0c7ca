/*
 * Playable character kinds, with fixed values 0 for boy and 1 for girl.
 */
namespace IxdaLia.Data
{
	public enum CharacterType
	{
		BOY = 0,
		GIRL = 1,
	}
}
