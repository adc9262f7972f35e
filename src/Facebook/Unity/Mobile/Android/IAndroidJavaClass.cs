namespace Facebook.Unity.Mobile.Android
{
    using System;

    /// <summary>
    /// Wrapper for Android Java Class, Specifically for Unity's <code>Android Java Class</code>
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// Unity's Call Static Method
        /// </summary>
        /// <typeparam name="T">Return Object Type</typeparam>
        /// <param name="methodName">Method name</param>
        /// <returns>Object return by static java call</returns>
        T CallStatic<T>(string methodName);

        /// <summary>
        /// Unity's Call Static Method
        /// </summary>
        /// <param name="methodName">Method name</param>
        /// <param name="args">arguments</param>
        void CallStatic(string methodName, params object[] args);
    }
}
