/*
 * Builds one WorldItemBehaviour per world, flags each newly unlocked world in the save data so its
 * unlock plays once, and scrolls the panel to that world. ShowPopup is the callback from the
 * item's finished unlock animation.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Data;

namespace IxdaLia.GUI.SelectWorld {
	/// <summary>
	/// Instantiate WorldItemBehaviours for each WorldInf
	/// </summary>
	public class WorldPanelController : MonoBehaviour {

		/// <summary>
		/// Per-world save key recording that the unlock animation has already been shown.
		/// </summary>
		const string WORLD_UNLOCKED = "ixdalia.world{0}.unlocked";
		
		public UIGrid target;
		
		public CarPopup carPopup;

		public WorldItemBehaviour prefab;
		
		private WorldInfo world;
		
		void Awake () {
			
			Time.timeScale = 1;
			
			carPopup.Hide(true);
			
			foreach (var info in GameManager.GameInfo.worlds) {

				var item = target.transform.AddChild<WorldItemBehaviour>(prefab);
				
				var unlockShownKey = string.Format(WORLD_UNLOCKED, info.worldId);
				var isUnlocked = DaldeVel.Manager.DaldeVelLoadSaveManager.Singleton.IsWorldUnlocked(info.worldId);		
				
				// first time world is unlocked
				if (isUnlocked && !LoadSaveManager.GetOrDefault<bool>(unlockShownKey, false)) {
					LoadSaveManager.Set(unlockShownKey, true);
					world = info;
				}
				
				// This is evaluated per item, so each world flagged during this loop plays its
				// unlock. The world field ends up holding the last world flagged.
				item.SetWorldInfo(info, world == info);
			}				
					
			target.Reposition();			
			
			if (world != null) {
				Vector3 pos = transform.localPosition;
				// Moves the panel left one cell per world index; for example, worldId 2 with
				// cellWidth 300 gives x = -600.
				pos.x = world.worldId * -target.cellWidth;
				transform.localPosition = pos;
			}
		}

		public void ShowPopup () {
			if (world != null) {
				carPopup.Show(world);
			}
		}
	}	
}
