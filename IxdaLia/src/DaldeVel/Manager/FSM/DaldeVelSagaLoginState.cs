/*
 * Logs in through the social facade and hands off to loading user data. On failure it falls back
 * to the offline state and reports the error.
 */
namespace DaldeVel.Manager.FSM
{
	using System;
	using UnityEngine;

	public class DaldeVelSagaLoginState : DaldeVelSagaBaseState
	{
		private Action success;
		private Action<string> fail;

		public DaldeVelSagaLoginState (Action success, Action<string> fail)
		{
			this.success = success;
			this.fail = fail;
		}

		public override void Begin()
		{
			DaldeVelPopupManager.Singleton.Loading = true;
			DaldeVelPopupManager.Singleton.LoadingInstance.SetText(StringExtensions.Localize("loging"));

			// An existing session skips the login call.
			if (LanroLia.Singleton.isSessionValid())
			{
				StateMachine.ChangeState(new DaldeVelSagaLoadingFacebookUserDataState(success, fail));
			}
			else
			{
				DaldeVelSagaSocialFacade.Login(
					() => 
					{
						StateMachine.ChangeState(new DaldeVelSagaLoadingFacebookUserDataState(success, fail));
					}, 
					message => 
					{
						// Hides the loading popup before returning to the offline state.
						DaldeVelPopupManager.Singleton.Loading = false;
						
						this.StateMachine.ChangeState(new DaldeVelSagaOfflineState());

						Debug.Log("Error " + message);
						Debug.Log("Error 2 " + message.Equals("Unknown Error"));
						Debug.Log("Error 3 " + DaldeVelLocalizationManager.Singleton.Contains("facebook.unknowerror"));

						// Only the generic "Unknown Error" text is replaced, and only when a
						// localized version exists; other messages pass through unchanged.
						if (message.Equals("Unknown Error") && DaldeVelLocalizationManager.Singleton.Contains("facebook.unknowerror"))
						{
							message = StringExtensions.Localize("facebook.unknowerror");
						}

						if (fail != null)
							fail(message);
					}
				);
			}
		}
	}
}
