/*
 * Lazily created singleton over the Android Twitter plugin. Each login attaches a pair of one-shot
 * handlers to the plugin manager's success and failure events and then opens the login dialog;
 * whichever event fires first calls the caller's callback and removes both handlers. The posting
 * methods log in first when needed and then call themselves again, so a post resumes once login
 * succeeds.
 */
using System;

namespace DaldeVel
{
	public class BHTwitter
	{
		//////////////////////////////////////////////////////////////////////
		// MARK: VARIABLES
		//////////////////////////////////////////////////////////////////////
		
		private static BHTwitter singleton;
		
		//Constructors
		public BHTwitter ()
		{

		}

		public static BHTwitter Singleton
		{
			get
			{
				if( singleton == null )
				{
					singleton = new BHTwitter();
				}
				return singleton;
			}
		}
		
		public void Initialize(string consumerKey, string consumerSecret)
		{
			TwitterAndroid.init (consumerKey, consumerSecret);
		}
		
		public Boolean isLogedIn()
		{
			return TwitterAndroid.isLoggedIn();
		}
		
		public void login(string username, string password, Action<string> loginSucceededEvent, Action<string> loginFailedEvent)
		{
			// Declared as null first so each lambda can refer to both handler variables when it
			// unsubscribes.
			Action<string> loginSucceededEventANDROIDHandler = null;
			Action<string> loginFailedEventHandler = null;
			loginSucceededEventANDROIDHandler = new Action<string> (( message) => 
            {
				loginSucceededEvent(message);
				// Removing both handlers means the opposite event of the same attempt, or of a
				// later login, cannot reach these callbacks.
				TwitterAndroidManager.loginDidSucceedEvent -= loginSucceededEventANDROIDHandler;
				TwitterAndroidManager.loginDidFailEvent -= loginFailedEventHandler;
			});
			
			loginFailedEventHandler = new Action<string> (( error) => 
            {
				loginFailedEvent(error);
				TwitterAndroidManager.loginDidSucceedEvent -= loginSucceededEventANDROIDHandler;
				TwitterAndroidManager.loginDidFailEvent -= loginFailedEventHandler;			
			});
			
			// Handlers are attached before the dialog opens, so a result raised while
			// showLoginDialog runs is not missed.
			TwitterAndroidManager.loginDidSucceedEvent += loginSucceededEventANDROIDHandler;
			TwitterAndroidManager.loginDidFailEvent += loginFailedEventHandler;
			
			TwitterAndroid.showLoginDialog ();
		}

        public void login(Action<string> loginSucceededEvent, Action<string> loginFailedEvent)
		{
			Action<string> loginSucceededEventANDROIDHandler = null;
			Action<string> loginFailedEventHandler = null;
			loginSucceededEventANDROIDHandler = new Action<string> (( message) => 
            {
				loginSucceededEvent(message);
				TwitterAndroidManager.loginDidSucceedEvent -= loginSucceededEventANDROIDHandler;
				TwitterAndroidManager.loginDidFailEvent -= loginFailedEventHandler;
			});
			
			loginFailedEventHandler = new Action<string> (( error) => 
            {
				loginFailedEvent(error);
				TwitterAndroidManager.loginDidSucceedEvent -= loginSucceededEventANDROIDHandler;
				TwitterAndroidManager.loginDidFailEvent -= loginFailedEventHandler;			
			});
			
			TwitterAndroidManager.loginDidSucceedEvent += loginSucceededEventANDROIDHandler;
			TwitterAndroidManager.loginDidFailEvent += loginFailedEventHandler;
			
			TwitterAndroid.showLoginDialog ();
		}

		public void postStatusUpdate(string update, Action postSucceededEvent, Action<string> postFailedEvent)
		{
			if (this.isLogedIn())
			{
				// Only updates shorter than 140 characters are posted: 139 characters pass, 140
				// fail with updateGreaterThanPossible. Success is reported as soon as postUpdate
				// returns.
				if (update.Length < 140)
				{
					TwitterAndroid.postUpdate(update);
					
					postSucceededEvent();
				}
				else
				{
					postFailedEvent("updateGreaterThanPossible");
				}
			}
			else
			{
				// After a successful login the same arguments are retried; a failed login passes
				// its error straight to postFailedEvent.
				this.login(delegate(string message)
				{
					postStatusUpdate(update,postSucceededEvent,postFailedEvent);
				}, 
				delegate(string error)
				{
					postFailedEvent(error);
				});
			}
			
		}
		
		public void postStatusUpdate(string update, string imagePath, byte[] image, Action postSucceededEvent, Action<string> postFailedEvent)
		{
			if (this.isLogedIn())
			{
				// The image variant allows less text: a 99-character update is posted, a
				// 100-character one fails.
				if (update.Length < 100)
				{
					TwitterAndroid.postUpdateWithImage(update, image);
					
					postSucceededEvent();
				}
				else
				{
					postFailedEvent("updateGreaterThanPossible");
				}
			}
			else
			{
				login(delegate(string message)
				{
					postStatusUpdate(update,imagePath,image,postSucceededEvent,postFailedEvent);
				}, 
				delegate(string error)
				{
					postFailedEvent(error);
				});
			}
			
		}
	}
}
