/*
 * Fills {0} in the attached label's localized text with the current world's name, when both the
 * world and the label exist.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
	public class WorldLabel : MonoBehaviour
	{
		private void Awake()
		{
			var world = GameManager.CurrentWorld;
			var label = GetComponent<UILabel>();
			if(world && label)
			{
				label.text = string.Format(label.text.Localize(), world.GetWorldName());
			}
		}
	}
}
