using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.GUI.SelectWorld;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// World choice: the panel fills its grid with one item per world; the car popup shows the
		/// car won with a newly opened world; a viewport camera frames the list; back.
		/// </summary>
		static void SelectWorld()
		{
			Music("Art/music-menu");
			var panel = Make.UiRoot();
			Make.Text(panel, "Title", "world.title");

			var worlds = Make.Obj("Worlds", panel);
			var grid = Make.Obj("Grid", worlds.transform);
			var uiGrid = grid.Add<UIGrid>();
			uiGrid.cellWidth = 400;
			grid.Add<UIGridPosition>();

			var list = Make.Obj("ListCamera", panel);
			var viewport = list.Add<Camera>();
			viewport.orthographic = true;
			var port = list.Add<UIViewport>();
			port.sourceCamera = panel.parent.GetComponent<Camera>();
			port.topLeft = Make.Obj("TopLeft", panel, new Vector3(-450, 200)).transform;
			port.bottomRight = Make.Obj("BottomRight", panel, new Vector3(450, -200)).transform;

			var popup = CarPopup(panel);

			var controller = worlds.Add<WorldPanelController>();
			controller.target = uiGrid;
			controller.carPopup = popup;
			controller.prefab = Host.Prefab("Prefabs/WorldItem").GetComponent<WorldItemBehaviour>();

			Make.Button(panel, "Back", "common.back").Add<SelectWorldBackButton>();
		}

		/// <summary>
		/// Slides in over a fading overlay; its close button calls Hide through UIButtonMessage.
		/// </summary>
		static CarPopup CarPopup(Transform panel)
		{
			var overlay = Make.Sprite(panel, "Overlay", "overlay").gameObject;
			var fade = Make.Tween<TweenAlpha>(overlay, 0.3f);
			fade.from = 0;
			fade.to = 0.7f;

			var go = Make.Obj("CarPopup", panel);
			var slide = Make.Tween<TweenPosition>(go, 0.4f);
			slide.from = new Vector3(0, -3000);
			slide.to = Vector3.zero;
			Make.Sprite(go.transform, "Background", "panel");
			Make.Text(go.transform, "Title", "world.newcar");
			var popup = go.Add<CarPopup>();
			popup.carName = Make.Label(go.transform, "CarName");
			popup.carSprite = Make.Sprite(go.transform, "Car", "");
			popup.overlay = overlay;
			Make.MessageButton(go.transform, "Close", "common.ok", go, "Hide");
			return popup;
		}
	}
}
