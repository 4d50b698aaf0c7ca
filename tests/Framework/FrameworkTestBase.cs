using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BH02.Mission;
using DaldeVel;
using DaldeVel.Manager;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	/// <summary>
	/// Each framework test starts from a clean run: no objects, empty save data, no Facebook or
	/// Twitter session, no open popup, a fresh saga manager; the lines the stand-ins print are
	/// collected in Output.
	/// </summary>
	public abstract class FrameworkTestBase : IDisposable
	{
		protected readonly List<string> Output = new List<string>();
		readonly Action<string> previousOutput;

		protected FrameworkTestBase()
		{
			previousOutput = Host.Output;
			Environment.SetEnvironmentVariable("IXDALIA_FACEBOOK", null);

			Host.Reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();

			Host.Output = line => { };
			LanroLia.Singleton.logout();
			BHQuit.Singleton = null;

			// The saga manager, the missions and the Twitter session offer no way back to their
			// start, so only these are reset by hand.
			Clear(typeof(DaldeVelSagaManager), "singleton");
			Clear(typeof(MissionSystem), "singleton");
			Clear(typeof(TwitterAndroid), "loggedIn");

			Host.Output = line => Output.Add(line);
		}

		public void Dispose()
		{
			Host.Output = previousOutput;
			Environment.SetEnvironmentVariable("IXDALIA_FACEBOOK", null);
		}

		static void Clear(Type type, string field)
		{
			FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
			info.SetValue(null, info.FieldType.IsValueType ? Activator.CreateInstance(info.FieldType) : null);
		}

		/// <summary>
		/// Points the Facebook stand-in at a data file holding this JSON.
		/// </summary>
		protected static void UseFacebook(string json)
		{
			string file = Path.Combine(TestSetup.DataFolder, "facebook-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, json.Replace('\'', '"'));
			Environment.SetEnvironmentVariable("IXDALIA_FACEBOOK", file);
		}

		/// <summary>
		/// Boots the platform services as the game does, logs in through the saga and runs the
		/// frame whose pump delivers the profile.
		/// </summary>
		protected static void LogIn()
		{
			RALTEDEX.Singleton.Initialize();
			DaldeVelSagaManager.Singleton.LoginWithFacebook(null, null);
			Host.Frame();
			Assert.True(DaldeVelSagaManager.Singleton.IsLogged);
		}

		protected static UIAlertPopup[] Popups()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(UIAlertPopup)).Cast<UIAlertPopup>().ToArray();
		}

		protected static string Label(UIAlertPopup popup, string path)
		{
			return popup.transform.Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Clicks a popup button as NGUI would and runs the frame that removes a closed popup.
		/// </summary>
		protected static void Click(UIAlertPopup popup, string button)
		{
			Assert.True(UICamera.Click(popup.transform.Find(button).gameObject));
			Host.Frame();
		}

		protected bool Printed(string text)
		{
			return Output.Any(line => line.Contains(text));
		}
	}
}
