/*
 * Base for every session state: it polls internet reachability and supplies the default login and
 * user-data behaviour the manager forwards to.
 */
using System;
using System.Collections;
using DaldeVel.Util.FSM;
using UnityEngine;

namespace DaldeVel.Manager.FSM
{
	public class DaldeVelSagaBaseState : MobUIFSMState<DaldeVelSagaManager>
	{
		public virtual bool IsOnline
		{
			get { return isOnline; }
		}

		public virtual bool IsLogged
		{
			get { return LanroLia.Singleton.isSessionValid(); }
		}

		/// <summary>
		/// Each state instance starts at false, so after a state change IsOnline reads false until
		/// that state's first check finishes.
		/// </summary>
		private bool isOnline = false;
		private WWW checkConnection;

		public override void Update()
		{
			base.Update();

			//CALLBACK BEHAVIOUR TO EACH N FRAMES
			if (Time.frameCount%10==0 && RALTEDEX.Singleton.BHAPIBehaviour!=null)
			{
				RALTEDEX.Singleton.BHAPIBehaviour.StartCoroutine(HasInternetConnection());
			}
		}

		public virtual void LoginWithFacebook (Action success, Action<string> fail)
		{
			StateMachine.ChangeState(new DaldeVelSagaLoginState(success, fail));
		}

		public virtual void GetUserData (Action success, Action<string> fail)
		{

		}

		protected IEnumerator HasInternetConnection ()
		{
			// If a request is already pending, the new coroutine ends at once, so only one check
			// per state is in flight.
			if (checkConnection == null)
			{
				this.checkConnection = new WWW("http://www.google.com");
				yield return this.checkConnection;
				// Any response without an error counts as online.
				this.isOnline = string.IsNullOrEmpty(this.checkConnection.error);
				this.checkConnection.Dispose();
				this.checkConnection = null;
			}
		}
	}
}
