using System;
using System.IO;
using System.Linq;
using System.Text;
using Assets;
using Assets.Scripts;
using Assets.Scripts.Save;
using Example;
using Facebook.Unity;
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on empty player prefs and an empty server, and gives
/// each command's output. A script's exception fails the test.
/// </summary>
public sealed class Game
{
    private readonly StringWriter _output = new StringWriter();
    private readonly StringWriter _log = new StringWriter();

    public Game(Action prefs = null, bool development = false)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "bubble-game-tests", "PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        Console.SetOut(_output);
        Console.SetError(_log);
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
        GSServer.Online = true;
        GSServer.Player = null;
        GSServer.Scores.Clear();
        NewHighScoreMessage.Listener = null;
        LoadLevelData.IsRetryLevelWithGoldenKey = false;
        Player.Start(development, 1);
    }

    /// <summary>
    /// Starts the game with this saved game and resumes it. Rows run from the top; each word is a
    /// cell, R Y G B or K, or . for none, then | - or * for a power and ! when infected.
    /// </summary>
    public static Game Resume(int level, int points, Action prefs, params string[] rows)
    {
        var game = new Game(() =>
        {
            PlayerPrefs.SetString("savedata", Save(level, points, rows));
            prefs?.Invoke();
        });
        game.Run("click MenuLevelController.Play 2");
        return game;
    }

    public static string Save(int level, int points, params string[] rows)
    {
        var cells = new StringBuilder();
        for (int x = 0; x < 8; ++x)
        {
            for (int y = 0; y < 10; ++y)
            {
                string cell = y < rows.Length ? (rows[rows.Length - 1 - y].Split(' ', StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(x) ?? ".") : ".";
                var type = (BubbleTypes)"RYGBK".IndexOf(cell[0]);
                var power = (BubblePowers)Math.Max(0, " |-*".IndexOf(cell.Length > 1 ? cell[1] : ' '));
                cells.Append(new BubbleSaveData(type, power, cell.EndsWith("!"))).Append(',');
            }
        }
        return string.Format("{0};{1};{2};8;10;{3};", level, (int)PlayModes.Classic, points, cells);
    }

    public static LevelController Level
    {
        get { return LevelController.Object; }
    }

    public string Run(params string[] commands)
    {
        int start = _output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Player.Run(command);
        }
        Assert.DoesNotContain("Exception", _log.ToString());
        return _output.ToString().Substring(start);
    }

    /// <summary>
    /// All that the game has written.
    /// </summary>
    public string Output
    {
        get { return _output.ToString(); }
    }

    public string Show()
    {
        return Player.Show();
    }

    public T Get<T>(string name)
    {
        return Player.Find(name).GetComponent<T>();
    }

    public string Text(string name)
    {
        return Get<Text>(name).text;
    }

    public bool Shown(string name)
    {
        return Player.Find(name).activeInHierarchy;
    }

    public float Alpha(string name)
    {
        return Get<CanvasRenderer>(name).GetAlpha();
    }

    /// <summary>
    /// The cell's colour letter, or . for none.
    /// </summary>
    public static char Cell(int x, int y)
    {
        LevelController.BubbleTypeData cell = Level.Grid[x][y];
        return cell == null ? '.' : "RYGBK"[(int)cell.BubbleType];
    }

    public static string Prefs()
    {
        return File.ReadAllText(PlayerPrefs.FilePath);
    }
}
