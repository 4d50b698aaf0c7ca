/*
 * Logged-in state that keeps trying to load the player's profile while the current avatar is not
 * marked online.
 */
namespace DaldeVel.Manager.FSM
{
	using UnityEngine;

	public class DaldeVelSagaFacebookState : DaldeVelSagaBaseState
	{
		private bool isGettingUserData;

		public override void Update()
		{
			base.Update();

			if (Time.frameCount%10==0)
			{
				this.GetUserAvatar();
			}
		}

		private void GetUserAvatar()
		{
			// The flag blocks overlapping requests. A failure only clears it, so the next tenth
			// frame tries again.
			if (!this.Entity.CurrentUser.IsOnline && !this.isGettingUserData)
			{
				this.isGettingUserData = true;

				DaldeVelSagaSocialFacade.GetPlayerAvatar(playerAvatar => 
				{
					this.Entity.CurrentUser = playerAvatar;
					this.isGettingUserData = false;
				}, 
				message =>
				{
					this.isGettingUserData = false;
				});
			}
		}
	}
}
