/*
 * Logs back without a level, then loads SelectWorld asynchronously.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectLevel
{
	public class SelectLevelBackButtonBehaviour : MonoBehaviour
	{
		private void OnClick()
		{
			SelectLevelAnalytics.LogBack();
			Application.LoadLevelAsync("SelectWorld");
		}
	}
}
