/*
 * On entering, puts the car into auto-move, clears the camera state and hides the tutorial. It
 * records the finished level with the star count from the scene manager and adds the level's coins
 * to the total. It then shows the result popup as a win and logs the finish event with success
 * "yes".
 */
using IxdaLia.GUI;
using IxdaLia.Game.Car;
using IxdaLia.Game.Camera;
using UnityEngine;
using IxdaLia.Manager;

namespace IxdaLia.Game
{
    public class WinGameState : BaseGameState
    {
        public override void Begin()
        {
			CarBehaviour.Current.FSM.ChangeState(new CarAutoMoveState());
			CameraBehaviour.Current.FSM.ChangeState(null);
			GameSceneManager.Current.UpdateTutorial(GUI.Game.TouchTutorialType.NONE, false);

			GameManager.FinishLevel(GameSceneManager.Current.GetStars());
			GameManager.Coins += GameSceneManager.Current.Coins;

			Entity.winPopup.DidWin = true;
			Entity.winPopup.Show();
			
			AnalyticsManager.InGame.OnFinishLevel.LogEvent(
				new FlurryEvent.Param("world", GameManager.CurrentWorld.worldId),
				new FlurryEvent.Param("level", GameManager.CurrentLevel.levelId),
				new FlurryEvent.Param("score", Entity.Score),
				new FlurryEvent.Param("coins", Entity.Coins),
				new FlurryEvent.Param("success", "yes"),
				new FlurryEvent.Param("hasLeftScreen", Entity.carIndicator.HasLeftScreen ? "yes" : "no")
			);
        }
    }
}
