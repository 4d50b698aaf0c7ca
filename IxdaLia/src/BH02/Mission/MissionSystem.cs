using System.Collections;
using System.Collections.Generic;
using DaldeVel;
using DaldeVel.Manager;

namespace BH02.Mission
{
	/// <summary>
	/// Lazy singleton holding the missions of Constants/missions, in file order; store "mission"
	/// items with id N show CurrentMissions[N - 1]. Completion is read from save data when the
	/// missions load and written back by SaveStatus.
	/// </summary>
	public class MissionSystem
	{
		private static MissionSystem singleton;

		public static MissionSystem Singleton
		{
			get
			{
				if (singleton == null)
				{
					singleton = new MissionSystem();
				}
				return singleton;
			}
		}

		public List<AbstractMission> CurrentMissions { get; private set; }

		/// <summary>
		/// Set when a mission's state changed, so views showing missions refresh.
		/// </summary>
		public bool Changed { get; set; }

		public MissionSystem()
		{
			CurrentMissions = new List<AbstractMission>();

			ArrayList missions = DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("missions", "missions");
			if (missions == null)
			{
				return;
			}

			for (int i = 0; i < missions.Count; i++)
			{
				Hashtable data = missions[i] as Hashtable;
				if (data != null)
				{
					CurrentMissions.Add(CreateMission(data, i + 1));
				}
			}
		}

		public void SaveStatus()
		{
			foreach (AbstractMission mission in CurrentMissions)
			{
				DaldeVelLoadSaveManager.Singleton.SetElement<bool>(StatusKey(mission), mission.IsComplete);
			}
		}

		/// <summary>
		/// A mission without an id takes its place in the list, counted from 1.
		/// </summary>
		private static AbstractMission CreateMission(Hashtable data, int position)
		{
			ActionMission mission = new ActionMission();
			mission.Id = data.ContainsElement("id") ? data.GetElement<int>("id") : position;
			mission.Amount = data.GetElement<int>("amount");
			if (data.ContainsElement("value"))
			{
				mission.ConstraintValue = data.GetElement<float>("value");
			}
			mission.DescriptionKey = data.GetElement<string>("description");
			mission.TexturePath = data.GetElement<string>("texture");
			mission.Stars = data.ContainsElement("stars") ? data.GetElement<int>("stars") : 1;
			mission.IsComplete = DaldeVelLoadSaveManager.Singleton.GetElement<bool>(StatusKey(mission));
			return mission;
		}

		private static string StatusKey(AbstractMission mission)
		{
			return string.Format("mission.{0}.complete", mission.Id);
		}
	}
}
