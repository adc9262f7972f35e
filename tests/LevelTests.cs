/*
 * Plays whole levels through the Game harness and checks how scoring, powers, infection, level
 * results and saving behave. Most tests resume a Classic board built by Game.Resume, send taps,
 * drags, clicks and waits as commands, then check the grid through Game.Cell and Game.Level, the
 * text from Show, the printed sound lines and the stored prefs. Cells are addressed with x from
 * the left and y from the bottom, so the last row passed to Resume is y 0. Every score traced
 * below is ten times the square of the bubbles taken: 2 give 40, 3 give 90 and 12 give 1440.
 */
using System.Linq;
using Assets;
using Assets.Scripts;
using Assets.Scripts.Effects;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ALevelStarts()
    {
        var game = new Game(() =>
        {
            PlayerPrefs.SetInt("highscore", 700);
            PlayerPrefs.SetInt("goldenkeys", 1);
            PlayerPrefs.SetInt("backgroundmusic", 0);
        });

        // The backgroundmusic pref of 0 keeps the music from starting with the level.
        Assert.DoesNotContain("Music plays", game.Run("click MenuLevelController.Play 0"));

        string screen = game.Show();
        foreach (string text in new[] { "textClassicMode: Classic", "textCurrentLevel: 1", "textPoints: 0", "textRequiredPoints: 1000", "textHighScore: 700",
            "textNumberOfGoldenKeys: 1", "textNumberOfMedicineBalls: 0", "panels: panelNextLevel" })
        {
            Assert.Contains(text, screen);
        }
        // The check reads Script on every cell, so all 80 cells must be filled, and none may hold
        // a power in Classic level 1.
        Assert.All(Game.Level.Grid.SelectMany(column => column), cell => Assert.Equal(BubblePowers.None, cell.Script.BubblePower));
        game.Run("wait 2.5");
        Assert.False(game.Shown("panelNextLevel"));

        // A Challenge game must hold at least one power and at least one infected bubble.
        new Game().Run("click MenuLevelController.Play 1");
        var cells = Game.Level.Grid.SelectMany(column => column).Select(cell => cell.Script).ToList();
        Assert.Contains(cells, bubble => bubble.BubblePower != BubblePowers.None);
        Assert.Contains(cells, bubble => bubble.IsInfected);
    }

    [Fact]
    public void TwoTapsSelectThenPop()
    {
        // With two taps, the first tap only selects. The red at (0,0) joins (0,1) and (1,1),
        // giving 3 bubbles and 90 points.
        var game = Game.Resume(1, 0, () => PlayerPrefs.SetInt("bubbletapamount", 2),
            "G",
            "R R K",
            "R Y Y");

        Assert.Contains("[sound] BubbleSelect", game.Run("tap 0 0"));
        Assert.Contains("textPotentialScore: 3 bubbles: 90 points", game.Show());
        Assert.True(Game.Level.Grid[1][1].Script.IsSelected);
        Assert.Equal(1.1f, Game.Level.Grid[1][1].Script.transform.localScale.x, 3);

        // Tapping another group moves the selection: the yellows at (1,0) and (2,0) make 2
        // bubbles, worth 40, and the red is unselected.
        game.Run("tap 1 0");
        Assert.Contains("textPotentialScore: 2 bubbles: 40 points", game.Show());
        Assert.False(Game.Level.Grid[1][1].Script.IsSelected);
        // The black at (2,1) has no neighbour of its colour, so it shows no potential score.
        game.Run("tap 2 1");
        Assert.DoesNotContain("textPotentialScore", game.Show());

        game.Run("tap 0 0");
        Assert.Contains("[sound] BubblePop", game.Run("tap 0 0"));
        Assert.Contains("textPoints: 90", game.Show());
        Assert.Contains("textObtainedScore: 90", game.Show());
        Assert.True(game.Shown("imageGood"));
    }

    [Fact]
    public void OneTapPops()
    {
        // With one tap the two reds pop at once for 40, and the yellows move left into x 0 and 1
        // as the emptied columns close up.
        var game = Game.Resume(1, 0, null, "R R Y Y");

        Assert.Contains("[sound] BubblePop", game.Run("tap 0 0"));

        Assert.Equal(40, Game.Level.Points);
        Assert.Equal("YY", "" + Game.Cell(0, 0) + Game.Cell(1, 0));
    }

    [Fact]
    public void AGroupIsOneColourJoinedSideBySideWithoutInfection()
    {
        var game = Game.Resume(1, 0, null,
            "R  G  .  B",
            "R! R  R  G  Y  B");

        // None of these taps scores: (0,0) is infected, (0,1) touches only that infected red and a
        // green, and the yellow at (4,0) stands alone.
        game.Run("tap 0 0", "tap 0 1", "tap 4 0");
        Assert.Equal(0, Game.Level.Points);

        // Only (1,0) and (2,0) join, since infected (0,0) and diagonal (0,1) are left out. The
        // green falls to (1,0), emptied column 2 closes and the later columns move left, giving
        // RGGYB. at y 0.
        game.Run("tap 1 0");
        Assert.Equal(40, Game.Level.Points);
        Assert.Equal("RGGYB.", string.Concat(Enumerable.Range(0, 6).Select(x => Game.Cell(x, 0))));
        Assert.Equal("RB", "" + Game.Cell(0, 1) + Game.Cell(2, 1));
    }

    [Fact]
    public void PowersTakeTheirColumnRowAndNeighboursInAChain()
    {
        // Trace: the vertical power at (0,0) takes column 0 (3 cells). The horizontal one at (0,1)
        // takes the rest of row 1 (3 more). The star at (2,1) takes its six other neighbours. The
        // 12 bubbles score 12 × 10 × 12, and the two blues shift to x 0 and 1.
        var game = Game.Resume(1, 0, null,
            "K  Y  B  G",
            "B- Y  K* R",
            "R| R  G  Y  B  B");

        game.Run("tap 0 0");

        Assert.Equal(12 * 10 * 12, Game.Level.Points);
        Assert.Equal("BB.", "" + Game.Cell(0, 0) + Game.Cell(1, 0) + Game.Cell(2, 0));
        game.Run("wait 1");
        Assert.Equal(2, Engine.All.Count(g => g.name == "bubble(Clone)"));
    }

    [Fact]
    public void BubblesFallAndEmptyColumnsCloseUp()
    {
        // Popping column 0's reds drops the green to y 0. Empty column 1 closes, so column 2 (B,
        // B, Y) becomes column 1 and the blacks move to x 2 and 3.
        var game = Game.Resume(1, 0, null,
            "G  .  Y",
            "R  .  B",
            "R  .  B  K  K");

        game.Run("tap 0 0", "wait 1");

        Assert.Equal("GBKK.", string.Concat(Enumerable.Range(0, 5).Select(x => Game.Cell(x, 0))));
        Assert.Equal("BY", "" + Game.Cell(1, 1) + Game.Cell(1, 2));
        // Each bubble must follow its move: Index is y × 8 + x, so the yellow now at (1,2) has 17,
        // and its position is (x, y, 0).
        for (int x = 0; x < 8; ++x)
        {
            for (int y = 0; y < 10; ++y)
            {
                BubbleController bubble = Game.Level.Grid[x][y]?.Script;
                Assert.True(bubble == null || (bubble.Index == y * 8 + x && bubble.transform.position == new Vector3(x, y, 0)));
            }
        }
    }

    [Fact]
    public void InfectedBubblesAreCuredWithMedicineBalls()
    {
        var game = Game.Resume(1, 0, () => PlayerPrefs.SetInt("medicineballs", 2), "R! R B B");
        Assert.True(game.Shown("panelFirstInfectedBubble"));
        Assert.Equal(0, PlayerPrefs.GetInt("isfirstinfectedbubble", 1));

        // Dragging a ball onto a healthy bubble uses neither of the two balls.
        game.Run("drag 2 0");
        Assert.Equal(2, PlayerPrefs.GetInt("medicineballs"));

        // Dragging a ball onto the infected bubble cures it for one ball and updates the saved
        // game, so the two reds then pop together for 40.
        game.Run("drag 0 0");
        Assert.False(Game.Level.Grid[0][0].Script.IsInfected);
        Assert.Equal("1", game.Text("textNumberOfMedicineBalls"));
        Assert.DoesNotContain("!1", PlayerPrefs.GetString("savedata"));
        game.Run("tap 0 0");
        Assert.Equal(40, Game.Level.Points);
    }

    [Fact]
    public void WithTheRequiredPointsTheNextLevelStarts()
    {
        // Level 1 needs 1000 points, so 960 plus 40 for the two reds reaches it. Level 2 then
        // needs 3000 and refills all 8 × 10 cells.
        var game = Game.Resume(1, 960, null, "R R G B");

        Assert.Contains("[sound] LevelWin", game.Run("tap 0 0"));

        Assert.Equal(2, Game.Level.CurrentLevel);
        Assert.Contains("textRequiredPoints: 3000", game.Show());
        Assert.Equal(80, Game.Level.Grid.SelectMany(column => column).Count(cell => cell != null));
        // The golden key count goes from 0 to 1, with its first-time panel and the counter's jump.
        Assert.Equal("1", game.Text("textNumberOfGoldenKeys"));
        Assert.True(game.Shown("panelFirstGoldenKey"));
        Assert.True(game.Get<TextSizeJump>("textNumberOfGoldenKeys").IsJumping);
        Assert.Equal(2, PlayerPrefs.GetInt("highestlevel"));
        // Game.Save writes level;mode;points first, so this prefix reads level 2, Classic, 1000
        // points.
        Assert.Contains("2;0;1000;", PlayerPrefs.GetString("savedata"));
    }

    [Fact]
    public void WithoutTheRequiredPointsTheGameIsOver()
    {
        // Popping the reds leaves only a lone G and B at 40 of the 1000 points, and the level is
        // lost.
        var game = Game.Resume(1, 0, null, "R R G B");

        string output = game.Run("tap 0 0");

        Assert.Contains("[sound] LevelLose", output);
        Assert.Contains("[advert] shown", output);
        Assert.Equal(40, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("textHighScore: 40", game.Show());
        Assert.True(game.Shown("panelNewHighScore"));
        Assert.True(game.Shown("panelPauseButtons"));
        // A lost game clears the saved game, and neither a later tap nor quitting writes it back.
        Assert.Equal("", PlayerPrefs.GetString("savedata"));
        game.Run("tap 2 0", "click LevelController.Quit");
        Assert.Equal("", PlayerPrefs.GetString("savedata"));
    }

    [Fact]
    public void AGoldenKeyRetriesTheLevel()
    {
        // The tap loses level 3. The key then restarts the level with the 2500 points it began
        // with, not 2540, refills the grid and spends the key.
        var game = Game.Resume(3, 2500, () => PlayerPrefs.SetInt("goldenkeys", 1), "R R G B");
        game.Run("tap 0 0");

        game.Run("click LevelController.UseGoldenKey");

        Assert.Equal(3, Game.Level.CurrentLevel);
        Assert.Equal(2500, Game.Level.Points);
        Assert.False(Game.Level.IsGameOver);
        Assert.Equal(0, PlayerPrefs.GetInt("goldenkeys"));
        Assert.False(LoadLevelData.IsRetryLevelWithGoldenKey);
        Assert.Equal(80, Game.Level.Grid.SelectMany(column => column).Count(cell => cell != null));
    }

    [Fact]
    public void TenBubblesEarnAMedicineBall()
    {
        // Eight reds at y 0 and two at y 1 form one group of 10, which earns a medicine ball.
        var game = Game.Resume(1, 0, null,
            "G G",
            "R R",
            "R R R R R R R R");

        game.Run("tap 0 0");

        Assert.Equal("1", game.Text("textNumberOfMedicineBalls"));
        Assert.True(game.Shown("panelFirstMedicineBall"));
        Assert.True(game.Shown("imageAwesome"));
        Assert.True(game.Get<TextSizeJump>("textNumberOfMedicineBalls").GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(game.Get<TextSizeJump>("textNumberOfMedicineBalls").IsJumping);
    }

    [Fact]
    public void PauseResumeAndQuit()
    {
        var game = Game.Resume(1, 0, null, "R R G G");

        // While paused a tap scores nothing.
        game.Run("click LevelController.Pause", "tap 0 0");
        Assert.True(game.Shown("panelPauseButtons"));
        Assert.True(game.Shown("buttonQuit"));
        Assert.Equal(0, Game.Level.Points);
        game.Run("click LevelGUIController.SetSFX false");
        Assert.Equal(1f, game.Alpha("buttonSFXOff"));
        // The music is playing, so turning it on prints nothing and turning it off prints the stop
        // line.
        Assert.Equal("", game.Run("click LevelGUIController.SetBackgroundMusic true"));
        Assert.Contains("Music stops", game.Run("click LevelGUIController.SetBackgroundMusic false"));

        game.Run("click LevelController.Resume", "tap 0 0");
        Assert.False(game.Shown("panelPauseButtons"));
        Assert.Equal(40, Game.Level.Points);

        game.Run("click LevelController.Quit");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.True(game.Get<UnityEngine.UI.Button>("buttonResume").interactable);
    }

    [Fact]
    public void ResumeBringsBackTheSavedGame()
    {
        var game = new Game();
        // A Challenge game is quit after one tap and resumed with Play 2. Mode, points above 0 and
        // the board text must all come back unchanged.
        game.Run("click MenuLevelController.Play 1", "tap 3 2");
        string board = Board(game.Show());
        int points = Game.Level.Points;

        game.Run("click LevelController.Quit", "click MenuLevelController.Play 2");

        Assert.Equal(PlayModes.Challenge, Game.Level.PlayMode);
        Assert.Equal(points, Game.Level.Points);
        Assert.True(points > 0);
        Assert.Contains("textPoints: " + points, game.Show());
        Assert.Equal(board, Board(game.Show()));
    }

    [Fact]
    public void SubmitHighScorePostsTheStoredHighScore()
    {
        var game = new Game(() => PlayerPrefs.SetInt("highscore", 500));
        game.Run("click MenuLevelController.Play 0");

        game.Run("click LevelGUIController.SubmitHighScore");

        // The stored 500 reaches the server under the user's name, not the level's 0 points.
        Assert.Equal(500, GSServer.Scores[System.Environment.UserName]);
        Assert.Equal("Your score has been successfully submitted!", game.Text("textMessage"));
        Assert.True(game.Shown("panelNewHighScoreNotification"));
        Assert.Equal("0 1", game.Text("textNewHighScoreFrom") + " " + game.Text("textNewHighScoreTo"));
    }

    [Fact]
    public void SubmitHighScoreFailsWithoutAServerSignIn()
    {
        var game = new Game(() => PlayerPrefs.SetInt("highscore", 500));
        game.Run("click MenuLevelController.Play 0");
        // Signing in through FB directly skips the game's server sign-in. GSServer.Player stays
        // null from the Game constructor, so the submit fails.
        FB.LogInWithReadPermissions(null, result => { });

        game.Run("click LevelGUIController.SubmitHighScore");

        Assert.True(game.Shown("panelError"));
        Assert.Equal("Failed to submit your high score. Please try again later.", game.Text("textErrorMessage"));
        Assert.Empty(GSServer.Scores);
    }

    [Fact]
    public void CloudsDriftLeftTwoAtMost()
    {
        var game = new Game();
        game.Run("click MenuLevelController.Play 0");
        var clouds = game.Get<BackgroundCloudController>("BackgroundClouds");
        float start = clouds.CurrentCloud.transform.position.x;

        // The current cloud must move left more than 4 units in 5 seconds. For the next 40 seconds
        // there must be one or two clouds, and a second cloud by the end.
        game.Run("wait 5");
        Assert.True(clouds.CurrentCloud.transform.position.x < start - 4);

        for (int i = 0; i < 40; ++i)
        {
            game.Run("wait 1");
            Assert.InRange(Engine.All.Count(g => g.name.StartsWith("cloud")), 1, 2);
        }
        Assert.NotNull(clouds.CurrentCloud2);
    }

    [Fact]
    public void DevelopmentBuildShowsFpsAndDebugButton()
    {
        var game = new Game(development: true);
        // The wait of over one second lets the FPS text fill in.
        game.Run("click MenuLevelController.Play 0", "wait 1.1");

        Assert.True(game.Shown("buttonDebug"));
        Assert.StartsWith("FPS: ", game.Text("textFPS"));

        game = new Game();
        game.Run("click MenuLevelController.Play 0");
        Assert.False(game.Shown("buttonDebug"));
        Assert.False(game.Shown("textFPS"));
    }

    private static string Board(string screen)
    {
        // Cuts the screen text from "board:" up to "clouds:", so only that part is compared.
        return screen.Substring(screen.IndexOf("board:"), screen.IndexOf("clouds:") - screen.IndexOf("board:"));
    }
}
