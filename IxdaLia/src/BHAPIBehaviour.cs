using DaldeVel.Manager;
 
 
 
	/// <summary>
	/// Per-frame pump for BHIAP and DaldeVelSagaManager, hosted on the persistent BHAPI object.
	/// </summary>
	public class BHAPIBehaviour : UnityEngine.MonoBehaviour
	{
		private void LateUpdate()
		{
			BHIAP.Singleton.Update();
			DaldeVelSagaManager.Singleton.Update();
		}

        /// <summary>
        /// Unity passes true when the app pauses, so the default language loads on resume, not on
        /// pause.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                DaldeVelLocalizationManager.Singleton.LoadDefaultLanguage();
            }
        }
	}
