/*
 * Lazily created singleton that boots the service layer. Initialize first forces the persistent
 * BHAPI GameObject and its BHAPIBehaviour into existence, then runs the per-service initializers
 * in a fixed order, of which only Flurry and social read keys from DaldeVelConstantsManager and
 * start anything, and finally loads BHIAP items. AddComponent hangs new components on child
 * objects of BHAPI, so they share its lifetime across scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DaldeVel;
using DaldeVel.Manager;
using DaldeVel.Manager.Data;


	public class RALTEDEX 	
    {
        private static RALTEDEX singleton;
		private UnityEngine.GameObject bhapiObject;
		private BHAPIBehaviour bhAPIBehaviour;
        public static RALTEDEX Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new RALTEDEX();
                }
                return singleton;
            }
        }
		
		public UnityEngine.GameObject BHAPIObject
		{
			get
			{
				// Unity's null check is also true for a destroyed object, so a destroyed BHAPI
				// object is replaced by a fresh one here.
				if(bhapiObject == null)
				{
					bhapiObject = new UnityEngine.GameObject("BHAPI");
					// DontDestroyOnLoad keeps the object, and the LateUpdate pump on it, alive
					// across scene changes.
					UnityEngine.Object.DontDestroyOnLoad(bhapiObject);
				}
				return bhapiObject;
			}
		}
		
		public BHAPIBehaviour BHAPIBehaviour
		{
			get
			{
				if(bhAPIBehaviour == null)
				{
					// The first access also creates BHAPIObject if it does not exist yet.
					bhAPIBehaviour = BHAPIObject.AddComponent<BHAPIBehaviour>();
				}
				return bhAPIBehaviour;
			}
			
			set
			{
				bhAPIBehaviour = value;
			}
		}
		
		public void Initialize()
        {
			// Creates the BHAPI object now, so its LateUpdate pump runs BHIAP and the saga callbacks.
			this.BHAPIBehaviour.enabled = true;
            this.InitializeEtcetera();
            this.InitializeChartboost();
            this.InitializeAppleStoreKit();
			this.InitializeGooglePlayIAP();
			this.InitializeAmazonIAP();
            this.InitializeAdmob();
            this.InitializeMoPub();
			this.InitializeMdotM();
			this.InitializeAdColony();
			this.InitializeImpact();
            this.InitializeMobage();
			this.InitializeFlurry();
			this.InitializePlaytomic();
            this.InitializeSocial();
			this.InitializeVungle();
            this.InitializeEveryplay();
			this.InitializeKiip();
			BHIAP.Singleton.InitializeItems();
			
			
        }

        public T AddComponent<T>()
            where T : UnityEngine.Component
        {
            return AddComponent(typeof(T)) as T;
        }

        public UnityEngine.Component AddComponent(Type type)
        {
			// Each call makes a new child object named by the type's full name, e.g. type Foo in
			// namespace Bar gives "Bar.Foo".
			return new UnityEngine.GameObject()
            {
                transform = { parent = BHAPIObject.transform },
                name = type.ToString()
            }.AddComponent(type);
        }
		
		public void InitializeEtcetera()
		{
		}
		
		public void InitializeChartboost()
		{
		}
		
		public void InitializeAppleStoreKit()
		{
		}
		
		public void InitializeGooglePlayIAP()
		{
		}
		
		public void InitializeAmazonIAP()
		{
		}
		
		public void InitializeAdmob()
		{
		}
		
		public void InitializeMoPub()
		{
		}
		
		public void InitializeMdotM()
		{
		}
		
		public void InitializeAdColony()
		{
		}
		
		public void InitializeImpact()
		{
		}
		
		public void InitializeMobage()
		{
		}
		
		public void InitializeFlurry()
        {
            // An empty key leaves BHFlurry without a key, so all its calls do nothing.
            var flurryApiKey = DaldeVelConstantsManager.Singleton.GetElement<string>("BHFlurry", "ANDROID.ID");
            BHFlurry.Singleton.Initialize(flurryApiKey);
		}
		
		public void InitializePlaytomic()
		{
		}
		
		public void InitializeSocial()
        {
			var facebookAppId = DaldeVelConstantsManager.Singleton.GetElement<string>("BHSocial","Android.Facebook.ID");
            LanroLia.Singleton.Initialize(facebookAppId);
		}
		
		public void InitializeVungle()
		{
		}
		
		public void InitializeEveryplay()
		{
		}
		
		public void InitializeKiip()
		{
		}

        public static string[] toArrayString(ArrayList arrayList)
        {
            var newList = new List<string>();
            // Each element is cast to string as it is read, so a non-string element throws
            // InvalidCastException while null passes through; for "a","b" the result is a
            // two-element array in the same order.
            foreach(string s in arrayList)
            {
                newList.Add(s);
            }
            return newList.ToArray();
        }
	}
