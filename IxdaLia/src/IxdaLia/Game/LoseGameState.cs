/*
 * On entering, puts the car into auto-move, clears the camera state, hides the tutorial and shows
 * the result popup as a loss. It then logs the finish event with success "no". Unlike
 * WinGameState, it records no stars and adds no coins to the total.
 */
using UnityEngine;
using IxdaLia.GUI;
using IxdaLia.Game.Car;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Camera;
using IxdaLia.Manager;

namespace IxdaLia.Game
{
    public class LoseGameState : BaseGameState
	{
		public override void Begin()
		{
			CarBehaviour.Current.FSM.ChangeState(new CarAutoMoveState());
			CameraBehaviour.Current.FSM.ChangeState(null);
			GameSceneManager.Current.UpdateTutorial(GUI.Game.TouchTutorialType.NONE, false);
			Entity.winPopup.DidWin = false;
			Entity.winPopup.Show();

			AnalyticsManager.InGame.OnFinishLevel.LogEvent(
				new FlurryEvent.Param("world", GameManager.CurrentWorld.worldId),
				new FlurryEvent.Param("level", GameManager.CurrentLevel.levelId),
				new FlurryEvent.Param("score", Entity.Score),
				new FlurryEvent.Param("coins", Entity.Coins),
				new FlurryEvent.Param("success", "no"),
				new FlurryEvent.Param("hasLeftScreen", Entity.carIndicator.HasLeftScreen ? "yes" : "no")
			);
		}
	}
}
