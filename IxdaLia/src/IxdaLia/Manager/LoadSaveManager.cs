using System;
using DaldeVel.Manager;

namespace IxdaLia.Manager
{
	/// <summary>
	/// Game settings kept in the save data, by key. Enums are stored as their number.
	/// </summary>
	public static class LoadSaveManager
	{
		/// <summary>
		/// The default comes back when nothing is saved under the key. An enum reads back from its
		/// number or its name.
		/// </summary>
		public static T GetOrDefault<T>(string key, T defaultValue)
		{
			DaldeVelLoadSaveManager save = DaldeVelLoadSaveManager.Singleton;
			if(!save.Contains(key))
				return defaultValue;

			if(typeof(T).IsEnum)
			{
				string text = save.GetElement<string>(key);
				object value;
				if(string.IsNullOrEmpty(text) || !Enum.TryParse(typeof(T), text.Trim(), true, out value))
					return defaultValue;
				return (T)value;
			}

			return save.GetElement<T>(key);
		}

		public static void Set<T>(string key, T value)
		{
			if(typeof(T).IsEnum)
				DaldeVelLoadSaveManager.Singleton.SetElement<int>(key, Convert.ToInt32(value));
			else
				DaldeVelLoadSaveManager.Singleton.SetElement<T>(key, value);
		}
	}
}
