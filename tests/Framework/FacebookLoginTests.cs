using DaldeVel.Manager;
using DaldeVel.Manager.FSM;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class FacebookLoginTests : FrameworkTestBase
	{
		/// <summary>
		/// It is read on each use because the base class clears the saga singleton before every
		/// test.
		/// </summary>
		static DaldeVelSagaManager Saga { get { return DaldeVelSagaManager.Singleton; } }
		static DaldeVelPopupManager Popups { get { return DaldeVelPopupManager.Singleton; } }

		// Job 14: login, the profile loaded by the BHAPI pump after two failed tries, the loading popup.
		[Fact]
		public void LoginWithFacebook_LoadsTheProfileWithRetries()
		{
			// Two failures of "me" and then a success mean three GET me lines by the end.
			UseFacebook("{'me':{'id':'1001','name':'Ana'},'graphErrors':{'me':2}}");
			RALTEDEX.Singleton.Initialize();
			Assert.False(Saga.IsLogged);
			int succeeded = 0;

			Saga.LoginWithFacebook(() => succeeded++, message => Assert.Fail(message));

			Assert.True(Popups.Loading);
			Assert.Equal("Getting your data...", Popups.LoadingInstance.transform.Find("LoadingText").GetComponent<UILabel>().text);
			Assert.Equal(0, succeeded);

			// A single frame is enough for all three tries.
			Host.Frame();

			Assert.Equal(1, succeeded);
			Assert.False(Popups.Loading);
			Assert.True(Saga.IsLogged);
			Assert.IsType<DaldeVelSagaFacebookState>(Saga.FSM.CurrentState);
			Assert.Equal("Ana", Saga.CurrentUser.Name);
			Assert.Equal("1001", Saga.CurrentUser.Id);
			Assert.True(Saga.CurrentUser.IsOnline);
			Assert.True(Saga.CanAccessFriendsPlace);
			Assert.Equal(3, Output.FindAll(line => line.StartsWith("Facebook: GET me ")).Count);
		}

		// Three tries in all; when every one fails the caller is told, the session stays open and
		// the Facebook state asks for the profile again every tenth frame.
		[Fact]
		public void ProfileLoading_GivesUpAfterThreeTriesAndRetriesLater()
		{
			// Three failures use up every try, so the failure callback gets the error text instead
			// of success being called.
			UseFacebook("{'me':{'id':'1001','name':'Ana'},'graphErrors':{'me':3}}");
			RALTEDEX.Singleton.Initialize();
			string failed = null;

			Saga.LoginWithFacebook(() => Assert.Fail("no success"), message => failed = message);
			Host.Frame();

			Assert.Equal("(#2) Service temporarily unavailable", failed);
			Assert.True(Saga.IsLogged);
			Assert.False(Popups.Loading);
			Assert.IsType<DaldeVelSagaFacebookState>(Saga.FSM.CurrentState);
			Assert.False(Saga.CurrentUser.IsOnline);

			// Within ten frames the Facebook state asks again, and the fourth request, past the
			// three failures, loads the profile.
			Host.Frames(10);
			Assert.True(Saga.CurrentUser.IsOnline);
			Assert.Equal("Ana", Saga.CurrentUser.Name);
		}

		/// <summary>
		/// A generic login error is replaced by a friendlier message, a cancel passes through as it
		/// is, and both fall back to the offline state.
		/// </summary>
		[Theory]
		[InlineData("Unknown Error", "Could not connect to Facebook. Please try again later.")]
		[InlineData("User cancelled", "User cancelled")]
		public void FailedLogin_GoesBackOffline(string loginError, string message)
		{
			UseFacebook("{'loginError':'" + loginError + "'}");
			RALTEDEX.Singleton.Initialize();
			string failed = null;

			Saga.LoginWithFacebook(() => Assert.Fail("no success"), text => failed = text);
			Host.Frame();

			Assert.Equal(message, failed);
			Assert.False(Popups.Loading);
			Assert.False(Saga.IsLogged);
			Assert.IsType<DaldeVelSagaOfflineState>(Saga.FSM.CurrentState);
			Assert.False(Saga.CurrentUser.IsOnline);
		}
	}
}
