/*
 * Tests the save round trip and lenient parsing. A level is played through Game.Run, and its state
 * is written with SaveData.ToString and parsed back by the string constructor. The result is then
 * compared with the live grid cell by cell. A second test shows malformed bubble or header parts
 * falling back to defaults.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Save;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void AGridIsWrittenAndReadBack()
    {
        // Runs scripted input so that Game.Level holds a played grid and points before saving.
        new Game().Run("click MenuLevelController.Play 1", "tap 3 2");
        LevelController level = Game.Level;

        // The inner SaveData serializes the live state, and the outer one parses that text back.
        var saved = new SaveData(new SaveData(level.CurrentLevel, level.PlayMode, level.Points, level.Grid).ToString());

        Assert.Equal((1, PlayModes.Challenge, level.Points), (saved.CurrentLevel, saved.PlayMode, saved.Points));
        // The loop bounds expect an 8 by 10 grid.
        for (int x = 0; x < 8; ++x)
        {
            for (int y = 0; y < 10; ++y)
            {
                LevelController.BubbleTypeData cell = level.Grid[x][y];
                BubbleSaveData read = saved.BubbleTypes[x][y];
                // A null grid cell must read back as Empty, with no power and no infection.
                Assert.Equal(cell == null ? BubbleTypes.Empty : cell.BubbleType, read.BubbleType);
                Assert.Equal(cell == null ? BubblePowers.None : cell.Script.BubblePower, read.BubblePower);
                Assert.Equal(cell != null && cell.Script.IsInfected, read.IsInfected);
            }
        }
    }

    [Fact]
    public void ShortOrUnparsableDataReadsAsDefaults()
    {
        Assert.Equal(new BubbleSaveData(BubbleTypes.Red, BubblePowers.None, false), new BubbleSaveData("x"));
        Assert.Equal(new BubbleSaveData(BubbleTypes.Blue, BubblePowers.HoriztonalExplode, false), new BubbleSaveData("3!2"));
        // An unparsable middle part gives None while the last part is still read as infected.
        Assert.Equal(new BubbleSaveData(BubbleTypes.Blue, BubblePowers.None, true), new BubbleSaveData("3!?!1"));

        // The unparsable "abc" points field reads as 0 without stopping the other fields from
        // parsing.
        var saved = new SaveData("2;1;abc;1;1;4!1!1,;");
        Assert.Equal((2, PlayModes.Challenge, 0), (saved.CurrentLevel, saved.PlayMode, saved.Points));
        Assert.Equal(new BubbleSaveData(BubbleTypes.Black, BubblePowers.VerticalExplode, true), saved.BubbleTypes[0][0]);
        Assert.False(new SaveData("").HasSaveData);

        // Unlike an unparsable field, this input is expected to throw instead of falling back to
        // defaults.
        Assert.Throws<IndexOutOfRangeException>(() => new SaveData("1;0;0;2;2;0!0!0,;"));
    }
}
