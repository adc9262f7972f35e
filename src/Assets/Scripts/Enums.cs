/*
 * Enumerations shared across the game: bubble colours, play modes, bubble powers, the field order
 * of a saved game, and the app store used for rating.
 */
namespace Assets.Scripts
{
    public enum BubbleTypes
    {
        /// <summary>
        /// Empty sits below the colours, which run from 0 to 4; Max shares its value with Black,
        /// the highest colour.
        /// </summary>
        Empty = -1,
        Red = 0,
        Yellow = 1,
        Green = 2,
        Blue = 3,
        Black = 4,

        Max = Black,
    }
	
	public enum PlayModes
	{
		Classic,
		Challenge,
		Resume,
	}

    public enum BubblePowers
    {
        None,
        VerticalExplode,
        HoriztonalExplode,
        AreaExplode,
        ExplodeAll,
        RefillScreen,
        
        Max = AreaExplode,
    }

    /// <summary>
    /// The order of the ';'-separated fields of a saved game.
    /// </summary>
    public enum SaveArrayPosition
    {
        CurrentLevel,
        PlayMode,
        Points,
        GridX,
        GridY,
        BubbleTypes,
    }
}

public enum MarketPlaces
{
    GooglePlay,
    Amazon,
    SlideMe,
    GetJar,
}
