/*
 * A singleton MonoBehaviour that is kept across scene loads and adds up play statistics in
 * DaldeVelLoadSaveManager under fixed keys, seeding each key with 0 the first time it is read.
 * Session time runs from sessionStartTime. Update adds elapsed minutes to the app lifetime
 * whenever gameplay is inactive, and pausing adds the elapsed time while resuming restarts the
 * clock. Finished games and purchases are recorded by callers through AddGamePlayInfo and
 * BuyEvent.
 */
using System;
using UnityEngine;
using DaldeVel.Manager;
using DaldeVel.Manager.Data;

public class DaldeVelAnalyticsManager : MonoBehaviour {
	private static DaldeVelAnalyticsManager singleton;

	private DateTime sessionStartTime;

	private bool isGameplayActive;

	public static DaldeVelAnalyticsManager Singleton {
		get { 
			if (singleton == null) {
				GameObject go = new GameObject("Analytics");
				// Keeps the object alive across scene loads so the session clock and counters are
				// not lost.
				DontDestroyOnLoad(go);
				singleton = go.AddComponent<DaldeVelAnalyticsManager>();
			}
			return DaldeVelAnalyticsManager.singleton; 
		}
	}

	public DateTime SessionStartTime {
		get { return sessionStartTime; }
		set { sessionStartTime = value; }
	}

	/// <summary>
	/// The stored value is in minutes, because RegisterEndSession adds TimeSpan.TotalMinutes.
	/// </summary>
	public double LifeTime {
		get { 
			string key = "app.lifetime";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<double>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<double>(key); 
		}
		set {
			string key = "app.lifetime";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public double GameplayLifeTime {
		get { 
			string key = "gameplay.lifetime";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<double>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<double>(key); 
		}
		set {
			string key = "gameplay.lifetime";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public double CurrencySpent {
		get { 
			string key = "app.currencySpent";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<double>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<double>(key); 
		}
		set {
			string key = "app.currencySpent";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public double CurrencyEarned {
		get { 
			string key = "app.currencyEarned";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<double>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<double>(key); 
		}
		set {
			string key = "app.currencyEarned";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public double CurrencyBought {
		get { 
			string key = "app.currencyBought";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<double>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<double>(key); 
		}
		set {
			string key = "app.currencyBought";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public int GameplayCount {
		get { 
			string key = "gameplay.count";
			if (!DaldeVelLoadSaveManager.Singleton.Contains(key)) {
				DaldeVelLoadSaveManager.Singleton.SetElement<int>(key, 0);
			}
			return DaldeVelLoadSaveManager.Singleton.GetElement<int>(key); 
		}
		set {
			string key = "gameplay.count";
			DaldeVelLoadSaveManager.Singleton.SetElement(key, value);
		}
	}

	public double AverageGameDuration {
		// Guards against division by zero. For example, 30 gameplay minutes over 4 games gives
		// 7.5.
		get { return GameplayCount == 0 ? 0 : GameplayLifeTime / GameplayCount; }
	}

	public bool IsGameplayActive {
		get { return isGameplayActive; }
		set { isGameplayActive = value; }
	}

	private void Awake() {
		sessionStartTime = DateTime.Now;
		// Awake also runs during AddComponent, so an instance placed in a scene becomes the
		// singleton as well.
		singleton = this;
	}

	private void Update() {
		// This runs every frame outside gameplay, but RegisterEndSession only adds time once 0.5
		// minutes have built up, so the lifetime grows in steps of about 30 seconds.
		if (!IsGameplayActive) {
			RegisterEndSession();
		}
	}

	private void OnApplicationPause(bool paused) {
		if (!paused) {
			RegisterStartSession();
		} else {
			// A forced flush adds even under 30 seconds. Resuming resets the start time, so the
			// time spent paused is never counted.
			RegisterEndSession(true);
		}
	}

	public void AddGamePlayInfo(float duration, int currencyEarned) {
		// The duration is divided by 60 to keep the same minute units as LifeTime. For example, 90
		// becomes 1.5.
		GameplayLifeTime += duration / 60f;
		GameplayCount ++;
		CurrencyEarned += currencyEarned;
	}

	private void RegisterStartSession() {
		sessionStartTime = DateTime.Now;
	}

	private void RegisterEndSession(bool force = false) {
		TimeSpan ts = DateTime.Now - SessionStartTime;

		//When more than 120 minutes has passed, consider it errored.
		if (ts.TotalMinutes > 120) {
			SessionStartTime = DateTime.Now;
			ts = DateTime.Now - SessionStartTime;
		}

		//When forced (on pause), count the entire session time.
		if (ts.TotalMinutes >= 0.5 || force) {
			SessionStartTime = DateTime.Now;
			LifeTime += ts.TotalMinutes;
		}
	}

	public void BuyEvent(DaldeVelStoreItem currentItem) {

		// Both checks can apply to one item. Buying the "gold" item adds its Ammount to currency
		// bought, and any item priced in "gold" adds its Price to currency spent.
		if (currentItem.PersistID.Equals("gold")) {
			CurrencyBought += currentItem.Ammount;
		}

		if (currentItem.Currency.Equals("gold")) {
			CurrencySpent += currentItem.Price;
		}
	}
}
