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
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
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

		public int value;

		/// <summary>
		/// The layer number of a name; -1 for a name not in the table.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask { value = intVal };
		}
	}
}
