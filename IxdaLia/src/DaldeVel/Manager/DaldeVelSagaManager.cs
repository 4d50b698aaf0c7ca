/*
 * Keeps the player's session state and a timed life system. A lazily created singleton owns a
 * state machine that starts offline. IsOnline, IsLogged and the login and user-data requests all
 * defer to whichever DaldeVelSagaBaseState is current. Update must be called each frame to step
 * that machine and run queued callbacks. The life count and the time of the last recharge are
 * saved through DaldeVelLoadSaveManager, and each life count maps to its own recharge interval in
 * the "saga" constants.
 */
namespace DaldeVel.Manager
{
	using System;
	using System.Collections.Generic;
    using DaldeVel.Manager.FSM;
    using DaldeVel.Util.FSM;
	using UnityEngine;

	public class DaldeVelSagaManager
	{
		private static DaldeVelSagaManager singleton;

		public static DaldeVelSagaManager Singleton
		{
			get
			{
				if (singleton == null)
				{
					singleton = new DaldeVelSagaManager();
				}
				return singleton;
			}
		}

		private DaldeVelAvatar currentUser;
		/// <summary>
		/// The avatar is fetched once and afterwards only replaced through the setter. Every read
		/// also overwrites Score with the last level reached from saved data.
		/// </summary>
		public DaldeVelAvatar CurrentUser
		{
			get
			{
				if (currentUser == null)
				{
					currentUser = DaldeVelSagaSocialFacade.GetLocalPlayerAvatar();
				}

				this.currentUser.Score = DaldeVelLoadSaveManager.Singleton.GetLastLevel();

				return currentUser;
			}
			set { currentUser = value; }
		}

		public bool IsOnline
		{
			// Assumes the current state derives from DaldeVelSagaBaseState; any other state makes
			// the cast null and throws.
			get { return (this.FSM.CurrentState as DaldeVelSagaBaseState).IsOnline; }
		}

		public bool IsLogged
		{
			get { return (this.FSM.CurrentState as DaldeVelSagaBaseState).IsLogged; }
		}

		public bool CanAccessFriendsPlace
		{
			get { return IsLogged && CurrentUser.IsOnline; }
		}

		public List<Action> Callbacks { get; set; }

		public MobUIFSM<DaldeVelSagaManager> FSM { get; set; }

		public DaldeVelSagaManager ()
		{
            this.currentUser = null;
			this.Callbacks = new List<Action>();
			this.FSM = new MobUIFSM<DaldeVelSagaManager>(this);
			this.FSM.ChangeState(new DaldeVelSagaOfflineState());
		}

		public void Update ()
		{
			this.FSM.Update();

			// Callbacks run first in, first out, and each is removed before it runs. A callback
			// that throws is logged and dropped rather than retried. Callbacks queued while
			// draining run in the same pass.
			while(this.Callbacks.Count > 0)
			{
				Action callback = this.Callbacks[0];
				this.Callbacks.RemoveAt(0);
				try
				{
					callback();
				}
				catch (Exception e)
				{
					Debug.Log(e.ToString() + "\n" + e.StackTrace);
				}
			}
		}

		public void LoginWithFacebook (Action success, Action<string> fail)
		{
			(this.FSM.CurrentState as DaldeVelSagaBaseState).LoginWithFacebook(success, fail);
		}

		public void GetUserData (Action success, Action<string> fail)
		{
			(this.FSM.CurrentState as DaldeVelSagaBaseState).GetUserData(success, fail);
		}

		public int UpdateLife ()
		{
			// Credits at most one life per call, even when several intervals have passed.
			this.CheckNextLife();
			return this.GetCurrentLife();
		}

		public int LostLife()
		{
			//SOLVE CURRENT LIFE
			this.CheckNextLife();
			int currentLife = this.GetCurrentLife();

			int nextlife = Mathf.Max(currentLife - 1, 0);

			// Time left at the old count; it can be negative when another life was already due.
			double minutesLeft = this.GetTimeLeftNextLife().TotalMinutes;
			double rechargeTime = this.GetRechargeInterval(nextlife);

			double adjust = Math.Min(minutesLeft, rechargeTime);

			string key = "saga.lifesystem.lastRecharge";

			//ADJUST NEXT RECHARGE TIME
			DateTime nextRecharge = DateTime.Now;
			// Back-dates lastRecharge so the next life lands at now plus adjust. With 12 minutes
			// left and a 30-minute interval at the new count, lastRecharge becomes now minus 18
			// minutes and the life arrives in 12. With 40 minutes left it arrives in 30.
			nextRecharge = nextRecharge.AddMinutes(adjust).AddMinutes(-rechargeTime);
			DaldeVelLoadSaveManager.Singleton.SetElement<long>(key, nextRecharge.Ticks);

			//SET NEW LIFE
			this.SetCurrentLife(nextlife);

			return nextlife;
		}

		public void AddLife (int ammount)
		{
			int currentLife = this.GetCurrentLife();

			currentLife = currentLife + ammount;

			this.SetCurrentLife(currentLife);

			this.ResetLifeTime();
		}

		/// <summary>
		/// Negative when a life is due but CheckNextLife has not yet run.
		/// </summary>
		public TimeSpan GetTimeLeftNextLife ()
		{
			DateTime lastLifeReceived = this.GetLastLifeReceivedTime();

			int currentLife = this.GetCurrentLife();
			int rechargeInterval = this.GetRechargeInterval(currentLife);
			DateTime nextLife = lastLifeReceived.AddMinutes(rechargeInterval);
			return nextLife - DateTime.Now;
		}

		private int GetCurrentLife ()
		{
			// The first access seeds the count from "life.initial" and saves it.
			if (!DaldeVelLoadSaveManager.Singleton.Contains("saga.lifesystem.life"))
			{
				int InitialLife = DaldeVelConstantsManager.Singleton.GetElement<int>("saga", "life.initial");
				DaldeVelLoadSaveManager.Singleton.SetElement<int>("saga.lifesystem.life", InitialLife);
			}

			return DaldeVelLoadSaveManager.Singleton.GetElement<int>("saga.lifesystem.life");
		}

		private void SetCurrentLife (int currentLife)
		{
			DaldeVelLoadSaveManager.Singleton.SetElement<int>("saga.lifesystem.life", currentLife);
		}

		private void CheckNextLife ()
		{
			DateTime lastLifeReceived = this.GetLastLifeReceivedTime();

			int currentLife = this.GetCurrentLife();
			int rechargeInterval = this.GetRechargeInterval(currentLife);

			DateTime nextLife = lastLifeReceived.AddMinutes(rechargeInterval);

			if (nextLife < DateTime.Now)
			{
				this.AddLife(1);
			}
		}

		private DateTime GetLastLifeReceivedTime()
		{
			string key = "saga.lifesystem.lastRecharge";

			if (!DaldeVelLoadSaveManager.Singleton.Contains(key))
			{
				DaldeVelLoadSaveManager.Singleton.SetElement<long>(key, DateTime.Now.Ticks);
			}

			DateTime lastLifeReceived = new DateTime(DaldeVelLoadSaveManager.Singleton.GetElement<long>(key));
            // A stored time later than now, which ResetLifeTime can produce, is pulled back to now
            // and saved. The wait for the next life therefore never exceeds one interval.
            if (lastLifeReceived > DateTime.Now)
            {
                lastLifeReceived = DateTime.Now;
                DaldeVelLoadSaveManager.Singleton.SetElement<long>(key, DateTime.Now.Ticks);
            }

			return lastLifeReceived;
		}

		private void ResetLifeTime()
		{
			string key = "saga.lifesystem.lastRecharge";
			DateTime nextLife = DateTime.Now;
			if (DaldeVelLoadSaveManager.Singleton.Contains(key))
			{
				DateTime lastLifeReceived = new DateTime(DaldeVelLoadSaveManager.Singleton.GetElement<long>(key));

				// AddLife has already saved the raised count, so subtracting one gives the count
				// the elapsed interval belonged to. Moving lastRecharge forward by that interval
				// keeps leftover time. Example: with a 30-minute interval at 2 lives, lastRecharge
				// at minute 0 and now at minute 45, the result is 3 lives and lastRecharge at
				// minute 30.
				int currentLife = Mathf.Max(this.GetCurrentLife() - 1, 0);
				int rechargeInterval = this.GetRechargeInterval(currentLife);

				nextLife = lastLifeReceived.AddMinutes(rechargeInterval);
			}

			DaldeVelLoadSaveManager.Singleton.SetElement<long>(key, nextLife.Ticks);
		}

		private int GetRechargeInterval (int currentLife)
		{
			int maxLife		 = DaldeVelConstantsManager.Singleton.GetElement<int>("saga","life.max");
			// Counts above "life.max" reuse the last table entry: with a max of 5, a count of 7
			// reads "life.rechargeTimes.5".
			int lastIndex  	 = Mathf.Min(maxLife,currentLife);
			return DaldeVelConstantsManager.Singleton.GetElement<int>("saga", string.Format("life.rechargeTimes.{0}", lastIndex));
		}


	}
}
