/*
 * Loads the logged-in player's avatar behind a loading popup, then reports to the caller and moves
 * to the Facebook state. The popup stays up for the whole state and is hidden when the state is
 * left.
 */
using System;

namespace DaldeVel.Manager.FSM
{
	public class DaldeVelSagaLoadingFacebookUserDataState  : DaldeVelSagaBaseState
	{
		private Action success;
		private Action<string> fail;

		public DaldeVelSagaLoadingFacebookUserDataState (Action success, Action<string> fail)
		{
			this.success = success;
			this.fail = fail;
		}

		/// <summary>
		/// Online here means the social session is valid, not the result of the connection poll.
		/// </summary>
		public override bool IsOnline {
			get { return DaldeVelSagaSocialFacade.CheckSessionValid();}
		}

		public override bool IsLogged {
			get { return LanroLia.Singleton.isSessionValid(); }
		}

		public override void Begin()
		{
			DaldeVelPopupManager.Singleton.Loading = true;
			DaldeVelPopupManager.Singleton.LoadingInstance.SetText(StringExtensions.Localize("gettinguserdata"));

			// An avatar already marked online skips the fetch entirely.
			if (this.Entity.CurrentUser.IsOnline)
			{
				if (success != null)
					success();

				StateMachine.ChangeState(new DaldeVelSagaFacebookState());
			}
			else
			{
				this.GetPlayerData();
			}
		}

		public override void End()
		{
			DaldeVelPopupManager.Singleton.Loading = false;
		}

		private void GetPlayerData (int count = 0)
		{
			DaldeVelSagaSocialFacade.GetPlayerAvatar(playerAvatar => 
			{
				this.Entity.CurrentUser = playerAvatar;

				if (success != null)
					success();

				StateMachine.ChangeState(new DaldeVelSagaFacebookState());
			}, 
			Message => 
			{
				// Three attempts in all, at counts 0, 1 and 2.
				if (count < 2)
				{
					GetPlayerData(count + 1);
				}
				else
				{
					// After every retry fails the session stays open and the Facebook state keeps
					// asking for the profile; the caller is told of the failure.
					StateMachine.ChangeState(new DaldeVelSagaFacebookState());

					if (fail != null)
						fail(Message);
				}
			});
		}
	}
}
