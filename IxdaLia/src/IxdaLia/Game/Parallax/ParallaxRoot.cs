/*
 * Declares a component type with no fields or methods.
 */
using UnityEngine;

namespace IxdaLia.Game.Parallax
{
	public class ParallaxRoot : MonoBehaviour
	{
	}
}
