/*
 * Animation name strings for caroneiros; the body and head idle names share the same value.
 */
namespace IxdaLia.Game.Caroneiros
{
	public static class CaroneiroConstants
	{
		public const string ANIM_IDLE = "idle";
		public const string ANIM_GOODBYE = "goodbye";
		
		public const string ANIM_HEAD_IDLE = "idle";
	}
}
