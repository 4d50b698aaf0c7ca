// Stand-in for the Unity engine: Physics settings, force modes, body constraints and layer names.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		internal static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

		static Vector3 currentGravity = DefaultGravity;

		public static Vector3 gravity
		{
			get { return currentGravity; }
			set { currentGravity = value; }
		}
	}

	public enum ForceMode
	{
		Impulse = 1,
		Acceleration = 5,
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeAll = 126,
	}

	public struct LayerMask
	{
		// The layers the game's objects use, by name.
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Road",
		};

		/// <summary>
		/// The layer number of a name; -1 for a name not in the table.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}
}
