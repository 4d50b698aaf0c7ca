/*
 * Holds the animation name string for the car body's moving state.
 */
using UnityEngine;

namespace IxdaLia.Game.Car
{
	public static class CarConstants
	{
		public const string ANIM_BODY_MOVING = "moving";
	}
}
