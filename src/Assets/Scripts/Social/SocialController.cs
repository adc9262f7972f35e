/*
 * A scene singleton that connects Facebook login to GameSparks and sends high scores.
 * LoginFacebook starts a chain: InitFacebook initialises the SDK if needed, then
 * LoginFacebookCallback opens the Facebook login, then GameSparksLogin passes the access token to
 * GameSparks. That last step stores the display name and raises FacebookLoggedIn. LogoutFacebook
 * raises FacebookLoggedOut, and SubmitHighScore hands the raw JSON reply to one of two callbacks.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Assets.Scripts.Save;
using GameSparks.Api.Messages;

namespace Assets.Scripts.Social
{
    public class SocialController : MonoBehaviour
    {
        #region Private Fields

        private string _facebookDisplayName = string.Empty;

        /// <summary>
        /// Filled by the first instance whose Awake runs; other scripts reach the controller
        /// through Object.
        /// </summary>
        private static SocialController _object = null;

        #endregion

        #region Public Delegated Events

        public delegate void FacebookLoggedInDelegate(AuthenticationResponse res);
        public event FacebookLoggedInDelegate FacebookLoggedIn;

        public delegate void FacebookLoggedOutDelegate();
        public event FacebookLoggedOutDelegate FacebookLoggedOut;

        #endregion

        #region Public Properties

        public static SocialController Object
        {
            get
            {
                return _object;
            }
            private set
            {
                _object = value;
            }
        }

        public bool IsFacebookLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        public string FacebookDisplayName
        {
            get { return _facebookDisplayName; }
            private set { _facebookDisplayName = value; }
        }

        #endregion

        #region Public Methods

        public void Awake()
        {
            // A second instance never replaces the first; it stays alive but is not reachable
            // through Object.
            if (Object == null)
            {
                Object = this;
            }
        }

        public void LoginFacebook()
        {
            // An existing session returns here without raising FacebookLoggedIn, so callers
            // waiting on the event must check IsFacebookLoggedIn first.
            if (FB.IsLoggedIn)
            {
                return;
            }

            InitFacebook(LoginFacebookCallback);
        }

        public void LogoutFacebook()
        {
            if (!FB.IsLoggedIn)
            {
                return;
            }

            FB.LogOut();

            if (FacebookLoggedOut != null)
            {
                FacebookLoggedOut();
            }
        }

        public void SetNewHighScoreAction(Action<NewHighScoreMessage> action)
        {
            NewHighScoreMessage.Listener = action;
        }

        /// <summary>
        /// Sends logic event 'postHighScore' to game sparks.
        /// </summary>
        /// <param name="score">The high score to send</param>
        /// <param name="onSuccess">Action to perform if the logic event is sucessful</param>
        /// <param name="onFail">Action to perform if the logic event failed</param>
        public void SubmitHighScore(long score, Action<string> onSuccess, Action<string> onFail)
        {
            // HasErrors picks the callback; both receive the reply's JSON text and neither is
            // null-checked, so callers must pass both.
            new LogEventRequest_postHighScore().Set_score(score).Send((response) =>
            {
                if (response.HasErrors)
                {
                    onFail(response.JSONString);
                }
                else
                {
                    onSuccess(response.JSONString);
                }
            });
        }

        #endregion

        #region Private Methods

        private void InitFacebook(InitDelegate callback)
        {
            // Init runs only once; after that the callback is invoked at once on the same call.
            if (FB.IsInitialized == false)
            {
                FB.Init(callback);
            }
            else
            {
                callback();
            }
        }

        private void LoginFacebookCallback()
        {
            if (!FB.IsLoggedIn)
            {
                FacebookDelegate<ILoginResult> callback = GameSparksLogin;
                // The login result comes back through GameSparksLogin.
                FB.LogInWithReadPermissions(null, callback);
            }
        }

        private void GameSparksLogin(ILoginResult res)
        {
            // The login result itself is not read; a cancelled or failed Facebook login ends here
            // with no event raised.
            if (FB.IsLoggedIn)
            {
                new FacebookConnectRequest().SetAccessToken(AccessToken.CurrentAccessToken.TokenString).Send((response) =>
                {
                    // The name is stored before the event fires, so handlers can read
                    // FacebookDisplayName; the event fires even when the response has errors.
                    FacebookDisplayName = response.DisplayName;

                    if (FacebookLoggedIn != null)
                    {
                        FacebookLoggedIn(response);
                    }
                });
            }
        }

        #endregion
    }
}
