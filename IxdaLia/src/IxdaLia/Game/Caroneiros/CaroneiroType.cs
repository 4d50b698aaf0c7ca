/*
 * Lists the twelve caroneiro kinds, numbered from zero in declaration order.
 */
namespace IxdaLia.Game.Caroneiros
{
	public enum CaroneiroType
	{
		BALLOON,
		BISCUIT,
		COWBOY,
		GHOST,
		GINO,
		GRANNY,
		MAGICIAN,
		MERMAID,
		MONKEY,
		SCIENTIST,
		STINGRAY,
		SUPPORTER
	}
}
