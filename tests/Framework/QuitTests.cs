/*
 * Exercises the quit popups: the back-button prompt, and the error popup with try-again and resume
 * buttons. Popups are found through the base class's search and clicked as NGUI would. Only one
 * popup shows at a time, and BHQuit.Count is back to zero once it closes. The base class sets
 * BHQuit.Singleton to null before each test.
 */
using System;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class QuitTests : FrameworkTestBase
	{
		/// <summary>
		/// The error popup reaches OnQuitEvent by its name, as a Unity message, and heard counts
		/// each delivery.
		/// </summary>
		class QuitListener : MonoBehaviour
		{
			public int heard;

			void OnQuitEvent()
			{
				heard++;
			}
		}

		static BHQuit Quit { get { return BHQuit.Singleton; } }

		// Job 19: the back button's quit popup, one popup at a time; "no" quits.
		[Fact]
		public void QuitBackButton_ShowsOnePopupAndQuits()
		{
			// The second back press and the error call are ignored while the first popup is open.
			Quit.QuitBackButton();
			Quit.QuitBackButton();
			Quit.QuitErrorWithTryAgain("connection_error");

			UIAlertPopup popup = Assert.Single(Popups());
			Assert.Equal("Leaving?", Label(popup, "AlertTitle"));
			Assert.Equal("Do you want to keep playing?", Label(popup, "AlertMessage"));
			Assert.Equal("No, quit", Label(popup, "AlertButton1/Label"));
			Assert.Equal("Yes", Label(popup, "AlertButton2/Label"));
			Assert.False(popup.transform.Find("AlertResumeButton").gameObject.activeSelf);

			// "Yes" closes the popup without asking the host to quit.
			Click(popup, "AlertButton2");
			Assert.Empty(Popups());
			Assert.Equal(0, Quit.Count);
			Assert.False(Host.QuitRequested);

			Quit.QuitBackButton();
			// "No, quit" is the button that sets QuitRequested.
			Click(Assert.Single(Popups()), "AlertButton1");
			Assert.True(Host.QuitRequested);
			Assert.Equal(0, Quit.Count);
		}

		// Whichever button closes the error popup, the next popup can show.
		[Theory]
		[InlineData("AlertButton1", "ok closed")]
		[InlineData("AlertResumeButton", "resumed")]
		public void ErrorPopup_TellsListenersAndClosesEitherWay(string button, string calls)
		{
			QuitListener listener = new GameObject("Listener").AddComponent<QuitListener>();
			GameObject gone = new GameObject("Gone");
			// The listener destroyed next is skipped without error, and the live one hears the
			// event exactly once.
			Quit.AddListener(listener.gameObject);
			Quit.AddListener(gone);
			UnityEngine.Object.DestroyImmediate(gone);
			string called = "";

			// The last argument is the error code put into the message. "Try again" runs the first
			// action and then the third, while "Resume" runs only the second.
			Quit.QuitErrorWithTryAgain("facebook_error", () => called += "ok ", () => called += "resumed", () => called += "closed", "42");

			UIAlertPopup popup = Assert.Single(Popups());
			Assert.Equal(1, listener.heard);
			Assert.Equal("Facebook", Label(popup, "AlertTitle"));
			Assert.Equal("Something went wrong with Facebook (error 42).", Label(popup, "AlertMessage"));
			Assert.Equal("Try again", Label(popup, "AlertButton1/Label"));
			Assert.Equal("Resume", Label(popup, "AlertResumeButton/Label"));
			Assert.Null(popup.transform.Find("AlertButton2"));

			Click(popup, button);

			Assert.Equal(calls, called);
			Assert.Empty(Popups());
			Assert.Equal(0, Quit.Count);
			Quit.QuitBackButton();
			Assert.Single(Popups());
		}

		[Fact]
		public void ErrorPopup_WithAnUnknownDialogThrowsAndShowsNothing()
		{
			// An unknown dialog name throws before any popup is shown or counted.
			Assert.Throws<InvalidOperationException>(() => Quit.QuitErrorWithTryAgain("no_such_dialog"));

			Assert.Empty(Popups());
			Assert.Equal(0, Quit.Count);
		}
	}
}
