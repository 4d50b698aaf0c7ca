/*
 * Lazily created singleton over the Android Facebook plugin. Login, dialog and reauthorization
 * calls first attach one-shot handlers to FacebookManager events, which call the caller's callback
 * and detach both handlers of the pair, and only then start the plugin action. Graph reads for
 * scores, the leaderboard, pictures, the profile and likes go through Facebook.instance with a
 * callback whose first argument is an error string, null on success. AnalyticsFacebook turns the
 * profile's gender and the user's likes into analytics callbacks, and appId, set by Initialize,
 * forms the leaderboard path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DaldeVel.Manager.Data;

namespace DaldeVel
{
    public class LanroLia
    {
        //////////////////////////////////////////////////////////////////////
        // MARK: VARIABLES
        //////////////////////////////////////////////////////////////////////
        private static LanroLia singleton;
        /// <summary>
        /// Starts empty; until Initialize runs, GetLeaderboard requests the path "/scores" with no
        /// app id in front.
        /// </summary>
        public string appId = String.Empty;
		
		//Constructors
		public LanroLia ()
		{
		}


		public static LanroLia Singleton
		{
			get
			{
				if( singleton == null )
				{
					singleton = new LanroLia();
				}
				return singleton;
			}
		}
		
		public void Initialize(string appId)
		{
		    this.appId = appId;
			FacebookAndroid.init(true);
		}

        // LOGIN
		public Boolean isSessionValid()
		{
			return FacebookAndroid.isSessionValid();
		}
		
		public string getAccessToken()
		{
			return FacebookAndroid.getAccessToken();
		}
		
		// Login
		public void login(Action loginSucceededEvent,Action<string> loginFailedEvent)
		{
			// loginAux must run before the plugin login, so the session-opened or failure event
			// cannot fire while no handler is attached.
			this.loginAux(loginSucceededEvent, loginFailedEvent);
			FacebookAndroid.login();
		}

        public void loginWithRequestedPermissions(string[] permissions, Action loginSucceededEvent, Action<string> loginFailedEvent)
        {
            this.loginAux(loginSucceededEvent, loginFailedEvent);
            FacebookAndroid.loginWithReadPermissions(permissions);
        }

        public void loginWithRequestedPermissions(string[] permissions, string urlSchemeSuffix, Action loginSucceededEvent, Action<string> loginFailedEvent)
        {
            this.loginAux(loginSucceededEvent, loginFailedEvent);
            FacebookAndroid.loginWithReadPermissions(permissions);
        }

		public void logout()
		{
			FacebookAndroid.logout();
		}
		
		// Posts
		public void showPostMessageDialog(string link, string name, string caption, string description, string picture, Action<string> dialogCompleteEvent, Action<string> dialogFailedEvent)
		{
            // Handlers are attached before the dialog opens; the map always carries all five keys,
            // even when a value is null.
            dialogAux(dialogCompleteEvent, dialogFailedEvent);

			var options = new Dictionary<string,string>()
			{
				{ "link",link },
				{ "name",name },
				{ "caption",caption },
				{ "description",description },
				{ "picture",picture }
			};
			
			FacebookAndroid.showDialog("feed", options);
		}
		
		// Dialogs
		public void showDialog(String dialogType, Dictionary<string, string> options, Action<string> dialogCompleteEvent, Action<string> dialogFailedEvent)
		{
            // Without a valid session nothing is shown and neither callback runs, so callers
            // receive no signal in that case.
            if (isSessionValid())
            {
                dialogAux(dialogCompleteEvent, dialogFailedEvent);

                FacebookAndroid.showDialog(dialogType, options);
            }
		}
		
		// Analytics Facebook data
		public void AnalyticsFacebook(Action<Boolean> flurryUserGetGender, Action<string,Dictionary<string,string>, bool> flurryUserLogEvent, Action<string, string> playtomicCustomMetric)
		{
			// The two requests run independently; either may report while the other is still
			// pending or has been skipped for lack of a session.
			this.getGenderToAnalytics(flurryUserGetGender);
			this.getLikesToAnalytics(flurryUserLogEvent, playtomicCustomMetric);
		}

        public void getScore(string userId, Action<string, object> onComplete)
        {
            Facebook.instance.getScores(userId, onComplete);
        }

        public void postScore(string userId, int score, Action<Boolean> completionHandler)
        {
            Facebook.instance.postScore(userId, score, completionHandler);
        }

        public void SendScore(int score, System.Action success, System.Action failure = null)
        {
		}
		
		public void GetLeaderboard(Action<object> success, Action<string> failure = null)
		{
            // The query asks only for score fields, caps the result at five entries, and sends
            // both the app and user access tokens.
            var parameters = new Dictionary<string, object>
                {
                    { "fields", "score" },
                    { "limit", "5" },
                    { "app_access_token", Facebook.instance.appAccessToken },
                    { "access_token", Facebook.instance.accessToken }
                };
            Facebook.instance.get(
                appId + "/scores", parameters, delegate(string e, object o)
                {
                    // A null error string means success; on failure with no failure callback the
                    // error is dropped.
                    if (e == null)
                    {
                        success(o);
                    }
                    else if (failure != null)
                    {
                        failure(e);
                    }
                });
		}
		
		//User data
		
		private void getGenderToAnalytics(Action<Boolean> flurryUserGetGender)
		{
			// Without a valid session no request is made and flurryUserGetGender is never called.
			if (this.isSessionValid()){
				this.getAboutMe(delegate(string s, object o)
				{
					// A failed request sends no analytics.
					if (s != null)
						return;

					Hashtable response = (Hashtable)o;
					
					if (response.ContainsKey("gender"))
					{
						// Appending String.Empty turns the value into a string, with null becoming
						// "". Only "male" gives true; "female", "" or any other value gives false,
						// and a missing key gives no call at all.
						flurryUserGetGender((response["gender"]+String.Empty).Equals("male"));
					}
				});
			}
		}
		
		private void getLikesToAnalytics(Action<string,Dictionary<string,string>, bool> flurryUserLogEvent, Action<string, string> playtomicCustomMetric)
		{
			if (this.isSessionValid()){
				this.getLikes(delegate(string s, object o)
				{
					if (s != null)
						return;

					Hashtable response = (Hashtable)o;

					var events = new Dictionary<string, string>();

					// Each entry of the data list is one like carrying name and category fields.
					foreach (Hashtable like in (ArrayList)response["data"])
					{
						// Every like produces two metrics: its name grouped under its category,
						// and its category grouped under FACEBOOK_LIKE.
						playtomicCustomMetric(like["name"]+String.Empty, like["category"]+String.Empty);
						playtomicCustomMetric(like["category"]+String.Empty, "FACEBOOK_LIKE");

						// Duplicate names keep the first category: likes (Band, Music) and (Band,
						// Artist) give one entry Band mapped to Music, yet four metric calls.
						if (!events.ContainsKey(like["name"]+String.Empty))
						{
							events.Add(like["name"]+String.Empty, like["category"]+String.Empty);
						}
					}

					// All likes go out as one non-timed Flurry event, sent even when the list is
					// empty and the map has no entries.
					flurryUserLogEvent("Facebook Likes", events, false);
				});
			}
		}

        /// <summary>
        /// Both reads hit the signed-in user's Graph endpoints; their results are handled by the
        /// analytics helpers above.
        /// </summary>
        private void getAboutMe(Action<string, object> completionHandler) { Facebook.instance.get("me", completionHandler); }
        private void getLikes(Action<string, object> completionHandler) { Facebook.instance.get("me/likes", completionHandler); }


        //////////////////////////////////////////////////////////////////////
        // MARK: PRIVATE
        //////////////////////////////////////////////////////////////////////

        private void loginAux(Action loginSucceededEvent, Action<string> loginFailedEvent)
        {
            // handlers
            Action loginSucceededEventHandler = null;
            // Null-initialised so each lambda can name both handlers when detaching them.
            Action<string> loginFailedEventHandler = null;
            loginSucceededEventHandler = new Action(() =>
            {
                // Whichever event fires first calls its callback and detaches both, so one login
                // attempt reports at most once.
                loginSucceededEvent();
                FacebookManager.sessionOpenedEvent -= loginSucceededEventHandler;
                FacebookManager.loginFailedEvent -= loginFailedEventHandler;
            });

            loginFailedEventHandler = new Action<string>((error) =>
            {
                loginFailedEvent(error);
                FacebookManager.sessionOpenedEvent -= loginSucceededEventHandler;
                FacebookManager.loginFailedEvent -= loginFailedEventHandler;
            });

            FacebookManager.sessionOpenedEvent += loginSucceededEventHandler;
            FacebookManager.loginFailedEvent += loginFailedEventHandler;
        }

        private void dialogAux(Action<string> dialogCompletedEvent, Action<string> dialogFailedEvent)
        {
            // handlers
            Action<string> dialogFailedEventHandler = null;
            Action<string> dialogCompletedWithUrlEventHandler = null;
            dialogCompletedWithUrlEventHandler = new Action<string>((message) =>
            {
                // Either dialog callback may be null; the handlers still detach themselves.
                if (dialogCompletedEvent != null)
                {
                    dialogCompletedEvent(message);
                }
                FacebookManager.dialogFailedEvent -= dialogFailedEventHandler;
                FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEventHandler;
            });

            dialogFailedEventHandler = new Action<string>((error) =>
            {
                if (dialogFailedEvent != null)
                {
                    dialogFailedEvent(error);
                }
                FacebookManager.dialogFailedEvent -= dialogFailedEventHandler;
                FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEventHandler;
            });

            FacebookManager.dialogFailedEvent += dialogFailedEventHandler;
            FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrlEventHandler;
        }


        public void ReauthorizePublishApp(string[] permissions, Action success, Action<string> fail)
        {
            // handlers
            Action reauthorizationSucceededEventHandler = null;
            Action<string> reauthorizationFailEventHandler = null;
            // Same one-shot pattern as loginAux: the first reauthorization result calls success or
            // fail and detaches both handlers.
            reauthorizationSucceededEventHandler = new Action(() =>
            {
                success();
                FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEventHandler;
                FacebookManager.reauthorizationFailedEvent -= reauthorizationFailEventHandler;
            });

            reauthorizationFailEventHandler = new Action<string>((message) =>
            {
                fail(message);
                FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEventHandler;
                FacebookManager.reauthorizationFailedEvent -= reauthorizationFailEventHandler;
            });

            FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEventHandler;
            FacebookManager.reauthorizationFailedEvent += reauthorizationFailEventHandler;

            // Publish permissions are requested with the Friends default audience; the result
            // arrives through the reauthorization events attached just above.
            FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Friends);

        }

        //////////////////////////////////////////////////////////////////////
        // MARK: Picture
        //////////////////////////////////////////////////////////////////////

        public void GetUserPicture(Action<string> success, Action<string> failure)
        {
            // "me" is the Graph path for the signed-in user.
            GetPicture("me", success, failure);
        }

        public void GetPicture(string id, Action<string> success, Action<string> failure)
        {
            // Requests the square picture variant, passing both access tokens.
            var options = new Dictionary<string, object>()
                {
                    {"type","square"},
                    {"app_access_token", Facebook.instance.appAccessToken},
			        {"access_token", Facebook.instance.accessToken}
                };
            Facebook.instance.get(
                id + "/picture", options, delegate(string e, object o)
                {
                    if (e == null)
                    {
                        if (success != null)
                        {
                            // The URL is read from the nested data.url path of the response; a
                            // null success callback discards it.
                            success((o as Hashtable).GetElement<string>("data.url"));
                        }
                    }
                    else
                    {
                        failure(e);
                    }
                });
        }


        //////////////////////////////////////////////////////////////////////
        // MARK: Permissions
        //////////////////////////////////////////////////////////////////////

        public List<object> GetFacebookPermissions()
        {
            // Returns the plugin's list of granted permissions, which HasPermissions compares
            // against.
            return FacebookAndroid.getSessionPermissions();
        }

        public bool HasPermissions(string[] requiredPermissions)
        {
            //Get the session permissions

            List<object> sessionPermissions = GetFacebookPermissions();

            //Loop the required ones
            bool permissionFound;
            // Every required permission must appear in the session list, and the first missing one
            // returns false at once. For required email and user_likes against a session holding
            // only email, email is found, user_likes is not, so the result is false. An empty
            // required array returns true.
            foreach (string requiredPermission in requiredPermissions)
            {
                permissionFound = false;
                foreach (object sessionPermission in sessionPermissions)
                {
                    // string.Equals(object) matches only string entries with the same text and
                    // case, so non-string session entries never count.
                    if (requiredPermission.Equals(sessionPermission))
                    {
                        permissionFound = true;
                        break;
                    }
                }

                if (!permissionFound)
                {
                    return false;
                }
            }
            return true;

        }

    }
}
