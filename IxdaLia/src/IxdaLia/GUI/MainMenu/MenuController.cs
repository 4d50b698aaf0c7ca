/*
 * Restores normal time scale on wake and saves game data on destroy.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	public class MenuController : MonoBehaviour
	{
		private void Awake()
		{
			Time.timeScale = 1f;
		}

		private void OnDestroy()
		{
			GameManager.Save();
		}
	}
}
