namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Interface for Mobile Facebook messages
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Method Invoked when AppInvite response is returned
        /// </summary>
        /// <param name="message">
        /// Message
        /// </param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// Receives the raw message string when a FetchDeferredAppLink call returns.
        /// </summary>
        void OnFetchDeferredAppLinkComplete(string message);
    }
}
