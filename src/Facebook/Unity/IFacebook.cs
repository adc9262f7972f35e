namespace Facebook.Unity
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// FacebookDelegate.
    /// </summary>
    /// <typeparam name="T">type result.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Hide Unity Delegate.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>
    /// Http Method for graph request
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    /// <summary>
    /// App link result.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the Url.
        /// </summary>
        /// <value>The url.</value>
        string Url { get; }

        /// <summary>
        /// Gets the target url.
        /// </summary>
        /// <value>The target url.</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the ref.
        /// </summary>
        /// <value>The ref.</value>
        string Ref { get; }

        /// <summary>
        /// Gets the extras.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }

    /// <summary>
    /// App request result.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets request Id.
        /// </summary>
        /// <value>The request I.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets array of Users.
        /// </summary>
        /// <value>The to.</value>
        IEnumerable<string> To { get; }
    }

    /// <summary>
    /// Graph result.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the result list.
        /// </summary>
        /// <value>The result list.</value>
        IList<object> ResultList { get; }
    }

    /// <summary>
    /// Group create result.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group identifier.
        /// </summary>
        /// <value>The group identifier.</value>
        string GroupId { get; }
    }

    /// <summary>
    /// Internal result carrying the callback identifier.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback identifier.
        /// </summary>
        /// <value>The callback identifier.</value>
        string CallbackId { get; }
    }

    /// <summary>
    /// Interface Login Result.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// Iresult is the base interface for result objects
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets an object that has all the raw values from the result
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw result.
        /// </summary>
        /// <value>The raw result.</value>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Facebook.Unity.IResult"/> was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled { get; }
    }

    /// <summary>
    /// Interface Share Result.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the Post Id.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId { get; }
    }

    /// <summary>
    /// Initialize Delegate.
    /// </summary>
    public delegate void InitDelegate();

    /// <summary>
    /// Sets the Action Types for ShareOpenGraphAsync method 
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Action type values passed to the open graph share call.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }

    /// <summary>
    /// Share dialog modes; IMobileFacebook.ShareDialogMode holds the one used on mobile.
    /// </summary>
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED,
    }
}
