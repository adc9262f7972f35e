using Assets.Scripts;

namespace Assets
{
    /// <summary>
    /// Data model for loadeing up a new level
    /// </summary>
    public static class LoadLevelData
    {
        /// <summary>
        /// Play mode
        /// </summary>
        public static PlayModes PlayMode
        {
            get { return _playMode; }
            set { _playMode = value; }
        }
        private static PlayModes _playMode;

        /// <summary>
        /// Level to retry
        /// </summary>
        public static int LevelToRetry
        {
            get { return _levelToRetry; }
            set { _levelToRetry = value; }
        }
        private static int _levelToRetry;

        /// <summary>
        /// Points to retry from
        /// </summary>
        public static int PointsToRetryFrom
        {
            get { return _pointsToRetryFrom; }
            set { _pointsToRetryFrom = value; }
        }
        private static int _pointsToRetryFrom;

        /// <summary>
        /// Start from the specified level with a win before the load
        /// </summary>
        public static bool IsRetryLevelWithGoldenKey { get { return _isRetryLevelWithGoldenKey; } set { _isRetryLevelWithGoldenKey = value; } }
        /// <summary>
        /// Defaults to false, so a load counts as a key retry only when a caller sets it.
        /// </summary>
        private static bool _isRetryLevelWithGoldenKey = false;
    }
}
