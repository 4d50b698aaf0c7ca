/*
 * Builds the paged level grid for the current world and scrolls it to the page holding the current
 * level. Without a current world, it loads SelectWorld instead.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.SelectLevel
{
	public class SelectLevelGridBehaviour : MonoBehaviour
	{
		public UIGrid target;
		public LevelItemBehaviour itemPrefab;
		public UIGrid pagePrefab;
        public int elementsPerPage = 15;

		private void Awake()
		{
			WorldInfo currentWorld = GameManager.CurrentWorld;
		    if(!currentWorld)
            {
                Application.LoadLevel("SelectWorld");
                return;
            }
			UIGrid page = null;
			int pageCount = 0;
			int i = 0;
			foreach(LevelInfo level in currentWorld.levels)
			{
				// A new page starts at each multiple of elementsPerPage, so 32 levels at 15 per
				// page give pages of 15, 15 and 2.
				if(i % elementsPerPage == 0)
				{
					page = UnityUtil.Instantiate(pagePrefab);
					page.name = string.Format("Page {0:00}", pageCount);
					page.transform.parent = target.transform;
					// Scale is reset after parenting, so the page keeps unit scale under the grid.
					page.transform.localScale = Vector3.one;
					pageCount++;
				}

				LevelItemBehaviour item = page.transform.AddChild(itemPrefab);
			    item.Level = level;
				i++;
			}

			LevelInfo current = GameManager.CurrentLevel;
			if(current && currentWorld.worldId == current.worldId)
			{
				Vector3 pos = transform.localPosition;
				// Integer division picks the page: levelId 17 at 15 per page is page 1, which
				// shifts the grid by minus one cellWidth.
				pos.x = (current.levelId / elementsPerPage) * -target.cellWidth;
				transform.localPosition = pos;
			}
		}
	}
}
