/*
 * Drives the menu scene through the Game harness. Each test starts a fresh game on chosen prefs,
 * clicks objects or scripts by method name, and checks shown panels, texts, button alphas, printed
 * lines and the prefs file that Game.Prefs reads. GSServer's Online flag and score table, and FB's
 * sign-in, are set directly to reach the error and leaderboard paths.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpenMenu()
    {
        var game = new Game(() =>
        {
            PlayerPrefs.SetInt("highscore", 1234);
            PlayerPrefs.SetInt("goldenkeys", 2);
            PlayerPrefs.SetInt("highestlevel", 20);
            PlayerPrefs.SetString("savedata", Game.Save(2, 0, "R R"));
        });

        // The saved values reach the menu texts, and with no medicine balls the ball image is half
        // transparent.
        Assert.Equal("1234", game.Text("textHighScore"));
        Assert.Equal("2", game.Text("textNumberOfGoldenKeys"));
        Assert.Equal("0", game.Text("textNumberOfMedicineBalls"));
        Assert.Equal(0.5f, game.Get<Image>("imageMedicineBall").color.a);
        Assert.True(game.Get<Button>("buttonResume").interactable);
        Assert.True(game.Shown("panelRateMe"));
        Assert.All(new[] { "panelHelp", "panelSettings", "panelError", "panelHighScores", "panelDebugSettings" }, p => Assert.False(game.Shown(p)));
        Assert.Contains("[advert] initialised", game.Output);

        // A second game with one ball, no saved game and a development build: the ball image is
        // opaque, Resume is disabled at half alpha, the rate panel is hidden and the debug
        // settings show.
        game = new Game(() => PlayerPrefs.SetInt("medicineballs", 1), development: true);
        Assert.Equal(1f, game.Get<Image>("imageMedicineBall").color.a);
        Assert.False(game.Get<Button>("buttonResume").interactable);
        Assert.Equal(0.5f, game.Alpha("buttonResume"));
        Assert.False(game.Shown("panelRateMe"));
        Assert.True(game.Shown("panelDebugSettings"));
    }

    [Theory]
    [InlineData(PlayModes.Classic, "textClassicMode")]
    [InlineData(PlayModes.Challenge, "textChallengeMode")]
    public void PlayLoadsTheMainSceneInThatMode(PlayModes mode, string modeText)
    {
        var game = new Game();

        string output = game.Run("click MenuLevelController.Play " + (int)mode);

        // Leaving the menu stops the music before the click sound. Carriage returns are removed so
        // this order check also holds with Windows line endings.
        Assert.Contains("[music] Music stops\n[sound] ButtonClick", output.Replace("\r", ""));
        Assert.Equal("Main", Engine.SceneName);
        Assert.Equal(mode, Game.Level.PlayMode);
        Assert.True(game.Shown(modeText));
    }

    [Fact]
    public void HelpPanelOpensAndCloses()
    {
        var game = new Game();

        // A command names an object and a method, so SetActive opens the panel without a button.
        game.Run("click panelHelp.SetActive true");
        Assert.True(game.Shown("panelHelp"));

        Assert.Contains("[sound] ButtonClick", game.Run("click buttonCloseHelp.CloseParentPanel"));
        Assert.False(game.Shown("panelHelp"));
    }

    [Fact]
    public void SettingsAreSavedAndHighlighted()
    {
        var game = new Game();
        game.Run("click panelSettings.SetActive true", "click MenuLevelController.ShowSettings");
        Assert.True(game.Shown("panelFacebookLoggedOut"));
        // Button alpha marks a setting: 1 for the chosen one, 0.5 for the rest.
        Assert.Equal(0.5f, game.Alpha("buttonBubbleTapAmount2Times"));

        game.Run("click MenuLevelController.SetBubbleTapAmount 2", "click MenuLevelController.SetSFX false");
        Assert.Equal(1f, game.Alpha("buttonBubbleTapAmount2Times"));
        Assert.Equal(0.5f, game.Alpha("buttonBubbleTapAmount1Time"));
        Assert.Equal(1f, game.Alpha("buttonSFXOff"));
        // Game.Prefs reads the file itself, so each setter must already have saved.
        Assert.Contains("bubbletapamount=2", Game.Prefs());
        Assert.Contains("sfx=0", Game.Prefs());

        Assert.Equal("[music] Music stops", game.Run("click MenuLevelController.SetBackgroundMusic false").Trim());
        Assert.Equal("[music] Music plays", game.Run("click MenuLevelController.SetBackgroundMusic true").Trim());
        Assert.Equal("", game.Run("click MenuLevelController.SetBackgroundMusic true"));
        Assert.Contains("backgroundmusic=1", Game.Prefs());

        // Closed, the panels no longer follow the sign-in.
        game.Run("click buttonCloseSettings.CloseParentPanel", "click MenuLevelController.CloseSettings", "click SocialController.LoginFacebook");
        // activeSelf is read because panelSettings is closed, which makes activeInHierarchy false
        // anyway. The inner panel itself must not have followed the sign-in.
        Assert.False(Find("panelFacebookLoggedIn").activeSelf);
    }

    [Fact]
    public void FacebookSignInAndOutFromSettings()
    {
        var game = new Game();
        game.Run("click panelSettings.SetActive true", "click MenuLevelController.ShowSettings");

        // The sign-in uses the user name as the Facebook name, the shown text and GSServer.Player.
        Assert.Contains("signed in as " + Environment.UserName, game.Run("click SocialController.LoginFacebook"));
        Assert.True(game.Shown("panelFacebookLoggedIn"));
        Assert.False(game.Shown("panelFacebookLoggedOut"));
        Assert.Equal(Environment.UserName, game.Text("textFacebookLoggedInAs"));
        Assert.Equal(Environment.UserName, GSServer.Player);

        game.Run("click SocialController.LogoutFacebook");
        Assert.False(game.Shown("panelFacebookLoggedIn"));
        Assert.True(game.Shown("panelFacebookLoggedOut"));
    }

    [Fact]
    public void ConnectErrorsAreListed()
    {
        var game = new Game();
        game.Run("click panelSettings.SetActive true", "click MenuLevelController.ShowSettings");
        // With the server offline the sign-in fails, and the error panel shows "timeout".
        GSServer.Online = false;

        game.Run("click SocialController.LoginFacebook");

        Assert.True(game.Shown("panelError"));
        Assert.Equal("timeout", game.Text("textErrorMessage").Trim());
    }

    [Fact]
    public void HighScoresListTheClassicLeaderboard()
    {
        var game = new Game();
        GSServer.Scores["ann"] = 900;
        GSServer.Scores["bob"] = 1500;
        game.Run("click panelHighScores.SetActive true");

        game.Run("click MenuLevelController.LoadHighScores");

        // Loading high scores signs in to Facebook itself, and the rows are ranked from the
        // highest score.
        Assert.True(FB.IsLoggedIn);
        Assert.False(game.Shown("textHighScoresLoadingText"));
        var rows = Engine.All.Select(g => g.GetComponent<HighScoresEntry>()).Where(e => e != null);
        Assert.Equal(new[] { "#1 1500 bob", "#2 900 ann" }, rows.Select(e => e.textRank.text + " " + e.textScore.text + " " + e.textName.text));
    }

    [Fact]
    public void HighScoresFailWithoutAServerSignIn()
    {
        var game = new Game();
        // Signing in through FB beforehand leaves the server player null, so the load fails and
        // the loading text stays shown.
        FB.LogInWithReadPermissions(null, result => { });

        game.Run("click panelHighScores.SetActive true", "click MenuLevelController.LoadHighScores");

        Assert.True(game.Shown("panelError"));
        Assert.Equal("Failed to load high scores. Please try again later.", game.Text("textErrorMessage"));
        Assert.True(game.Shown("textHighScoresLoadingText"));
    }

    [Fact]
    public void RateOpensTheStoreAndIsRemembered()
    {
        var game = new Game(() => PlayerPrefs.SetInt("highestlevel", 25));

        string output = game.Run("click MenuLevelController.Rate");

        // Rating prints the store address and stores hasrated=1. Returning from a level then keeps
        // the rate panel hidden even though highestlevel is 25.
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("hasrated=1", Game.Prefs());
        game.Run("click MenuLevelController.Play 0", "click LevelController.Quit");
        Assert.False(game.Shown("panelRateMe"));
    }

    [Fact]
    public void QuitEndsTheApplication()
    {
        var game = new Game();

        Assert.Contains("[application] quit", game.Run("click MenuLevelController.Quit"));
        Assert.True(Application.IsQuitting);
    }

    [Fact]
    public void DebugSettingsSetTheSavedValues()
    {
        var game = new Game(development: true);

        game.Run("click DebugController.SetHighScore 5000", "click DebugController.SetGoldenKeys 3", "click DebugController.SetMedicineBalls 4",
            "click DebugController.SetIsFirstGoldenKey false", "click DebugController.SetIsFirstMedicineBall false",
            "click DebugController.SetIsFirstInfectedBubble false");

        // Each debug setter saves its value, with false stored as 0.
        Assert.All(new[] { "highscore=5000", "goldenkeys=3", "medicineballs=4", "isfirstgoldenkey=0", "isfirstmedicineball=0", "isfirstinfectedbubble=0" },
            value => Assert.Contains(value, Game.Prefs()));
    }

    private static GameObject Find(string name)
    {
        return Example.Player.Find(name);
    }
}
