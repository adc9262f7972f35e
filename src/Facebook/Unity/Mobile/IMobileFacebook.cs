namespace Facebook.Unity.Mobile
{
    using System;

    /// <summary>
    /// Interface for Mobile Facebook SDK
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        /// <summary>
        /// Gets or sets the Platform Specific Share Mode
        /// </summary>
        /// <value>
        /// Share Mode for ShareDialog
        /// </value>
        ShareDialogMode ShareDialogMode { get; set; }

        /// <summary>
        /// Creates an App Invite.
        /// </summary>
        /// <param name='appLinkUrl'>
        /// App Links Url, This is the url that will be open on the desntination device
        /// </param>
        /// <param name='previewImageUrl'>
        /// Preview Image URL, This image will be shown in the Facebook Dialog
        /// </param>
        /// <param name='callback'>
        /// Callback for method.
        /// </param>
        void AppInvite(
            System.Uri appLinkUrl,
            System.Uri previewImageUrl,
            FacebookDelegate<IAppInviteResult> callback);

        /// <summary>
        /// The callback receives an IAppLinkResult, whose Url, TargetUrl, Ref and Extras carry the
        /// link details.
        /// </summary>
        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
