/*
 * Memberless component type; TerrainBehaviour places prefabs of it along the road.
 */
using UnityEngine;

namespace IxdaLia.Game.Terrain
{
	public class RoadElementBehaviour : MonoBehaviour
	{
	}
}
