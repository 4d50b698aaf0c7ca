/*
 * Lazily created singleton that routes analytics calls. The Flurry methods forward to BHFlurry,
 * which drops them until it holds an API key, and the Playtomic methods return without acting.
 * ReportMobageEvent assembles an event record and writes it to the Unity log as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DaldeVel;
using DaldeVel.JSONParser;
using DaldeVel.Manager;

	public class BHAnalytics
	{
		//////////////////////////////////////////////////////////////////////
		// MARK: VARIABLES
		//////////////////////////////////////////////////////////////////////
		
		private static BHAnalytics singleton;
		
		//Constructors
		public BHAnalytics ()
		{

		}
		
		//////////////////////////////////////////////////////////////////////
		// MARK: SINGLETON
		//////////////////////////////////////////////////////////////////////
		public static BHAnalytics Singleton
		{
			get
			{
				if( singleton == null )
				{
					singleton = new BHAnalytics();
				}
				return singleton;
			}
		}

		//FLURRY
		
		public void FlurryLogEvent(string id, bool isTimed = false,  Dictionary<string, string> parameters = null)
		{
			// Parameters may be null; BHFlurry then uses its logging overload that takes no
			// parameter map.
			BHFlurry.Singleton.LogEvent(id,isTimed,parameters);
		}
		
		public void FlurryEndLogEvent(string id)
		{
			BHFlurry.Singleton.EndEvent(id);
		}
		
		//PLAYTOMIC
		
		public void PlaytomicCustomMetric(string id, string group = null, bool unique = false)
		{
		}		
		
		public void PlaytomicLevelCounterMetric(string id, string levelName, bool unique = false)
		{
		}
		
		public void PlaytomicLevelAverageMetric(string id, string levelName, double value, bool unique = false)
		{
		}
		
		public void PlaytomicLevelRangedMetric(string id, string level, int value, bool unique = false)
		{
		}
		
		public void PlaytomicHeatMap(string id, string group, long x, long y)
		{
		}
		
		// MOBAGE
		
		public void ReportMobageEvent(string eventID, Hashtable eventData, Hashtable playerData)
		{
			// The record uses fixed keys: evid for the id, evcl always GAME, asku from the plugins
			// constants, evts for the timestamp, and evpl and plst for the two tables.
			Hashtable resp = new Hashtable ();
			resp ["evid"] = eventID;
			resp ["evcl"] = "GAME";
            resp["asku"] = DaldeVelConstantsManager.Singleton.GetElement<string>("plugins", "MOBAGE.ANDROID.AppID");
			// Milliseconds since 1970-01-01 UTC.
			resp ["evts"] = string.Format ("{0}", (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerMillisecond);

            // Keys are copied into an ArrayList first because writing a value into a Hashtable
            // while enumerating its live Keys collection invalidates the enumerator.
            foreach (var item in new ArrayList(eventData.Keys))
            {
                // Empty-string values become "none"; the caller's table is changed in place, so it
                // keeps the substitution after this call.
                eventData[item] = eventData[item].Equals(string.Empty) ? "none" : eventData[item];
            }

			resp ["evpl"] = eventData;
			
			foreach (var item in new ArrayList(playerData.Keys))
            {
                playerData[item] = playerData[item].Equals(string.Empty) ? "none" : playerData[item];
            }

			resp ["plst"] = playerData;
			
			UnityEngine.Debug.Log(resp.toJson ());
		}
	}
