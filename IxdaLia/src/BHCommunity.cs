/*
 * Lazily created singleton for community features. Only GetLeaderboardInfo has a body: it answers
 * synchronously with default-constructed scores, and the other methods return without acting.
 */
using System;
using System.Collections.Generic;
using DaldeVel.Manager;
using DaldeVel.Manager.Data;

	public class BHCommunity
	{
		
		//////////////////////////////////////////////////////////////////////
		// MARK: VARIABLES
		//////////////////////////////////////////////////////////////////////
		
		private static BHCommunity singleton;
		
		//Constructors
		public BHCommunity ()
		{

		}
		
		//////////////////////////////////////////////////////////////////////
		// MARK: SINGLETON
		//////////////////////////////////////////////////////////////////////
		public static BHCommunity Singleton
		{
			get
			{
				if( singleton == null )
				{
					singleton = new BHCommunity();
				}
				return singleton;
			}
		}
		
		public void ShowMoreGames()
		{
		}
		
		public void GetLeaderboardInfo(int currentScore, LeaderboardType leaderboardType, Action<DaldeVelScoreElement, List<DaldeVelScoreElement>> success, Action<string> fail)
		
        {
            // No argument is read; success runs at once with a default DaldeVelScoreElement for
            // the player and a list of five default elements, and fail is never called.
            success(new DaldeVelScoreElement(), new List<DaldeVelScoreElement>()
                {
                    new DaldeVelScoreElement(),
                    new DaldeVelScoreElement(),
                    new DaldeVelScoreElement(),
                    new DaldeVelScoreElement(),
                    new DaldeVelScoreElement()
                });
		}
		
		public void GetUserInfo(string uid, Action<DaldeVelUser> success, Action fail)
		{
		}
		
		public void InviteFriends ()
		{
		}
		
		public void PostOnFacebook()
		{
		}
	}
