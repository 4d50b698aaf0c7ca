/*
 * On click, logs the back event, then loads the MainMenu scene synchronously.
 */
using UnityEngine;

namespace IxdaLia.GUI.SelectWorld
{
	public class SelectWorldBackButton : MonoBehaviour
	{
		private void OnClick()
		{
			SelectWorldAnalytics.LogBack();
			Application.LoadLevel("MainMenu");
		}
	}
}
