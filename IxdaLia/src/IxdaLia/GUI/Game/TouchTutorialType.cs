/*
 * Touch tutorial kinds: none, dive or spin.
 */
namespace IxdaLia.GUI.Game
{
	public enum TouchTutorialType
	{
		NONE,
		DIVE,
		SPIN,
	}
}
