using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using Assets.Scripts;
using Assets.Scripts.Social;
using UnityEngine;
using Assets.Scripts.Save;
using UnityEngine.Advertisements;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

/// <summary>
/// Main menu screen. Player* values used here are inherited, not declared in this class.
/// </summary>
public class MenuLevelController : BaseObject
{
    #region Public Fields

    // Links.
    public Text textHighScore;
    public GameObject panelError;
    public Text textErrorMessage;
    public GameObject panelRateMe;
    public GameObject panelHelp;
    public GameObject panelSettings;
    public GameObject panelHighScores;
    public GameObject panelDebugSettings;
    public Text textNumberOfGoldenKeys;
    public Text textNumberOfMedicineBalls;
    public Image imageMedicineBall;
    public GameObject panelHighScoresContent;
    public Text textHighScoresLoadingText;
    public GameObject panelFacebookLoggedIn;
    public GameObject panelFacebookLoggedOut;
    public Text textFacebookLoggedInAs;
    public Button buttonBubbleTapAmount1Time;
    public Button buttonBubbleTapAmount2Times;
    public Button buttonSFXOn;
    public Button buttonSFXOff;
    public Button buttonBackgroundMusicOn;
    public Button buttonBackgroundMusicOff;
    public Button buttonResume;

    public MarketPlaces MarketPlace;
    public AudioManager AudioManager;

    #endregion

    // Use this for initialization
    public void Start()
    {
        // The panels start off as false, but not in the prefab to help with usability in the unity editor
        panelHelp.gameObject.SetActive(false);
        panelSettings.gameObject.SetActive(false);
        panelError.gameObject.SetActive(false);
        panelHighScores.gameObject.SetActive(false);
        // The debug settings panel is shown only in development builds and hidden in release
        // builds.
        panelDebugSettings.gameObject.SetActive(Debug.isDebugBuild);

        UpdatePlayButtons();
        UpdateHighScore();
        UpdateRateMePanel();
        SetupAdvertisements();

        textNumberOfGoldenKeys.text = PlayerGoldenKeys.ToString();
        textNumberOfMedicineBalls.text = PlayerMedicineBalls.ToString();
        // Keeps the icon's RGB and halves its alpha when the player has no medicine balls, so an
        // empty stock looks disabled.
        imageMedicineBall.color = new Color(imageMedicineBall.color.r, imageMedicineBall.color.g, imageMedicineBall.color.b, PlayerMedicineBalls > 0 ? 1f : 0.5f);
    }

    /// <summary>
    /// Quit the game
    /// </summary>
    public void Quit()
    {
        this.AudioManager.PlayButtonClick();
        Application.Quit();
    }

    /// <summary>
    /// Scene switch to main game scene, with the given mode.
    /// </summary>
    public void Play(int mode)
    {
        // Menu music is stopped before the scene switch so it does not keep playing into the game
        // scene.
        this.AudioManager.PlayBackgroundMusic(false);
        this.AudioManager.PlayButtonClick();
        StartLevel((PlayModes)mode);
    }

    /// <summary>
    /// Shows the help panel.
    /// </summary>
    public void ShowHelp()
    {
        this.AudioManager.PlayButtonClick();
        panelHelp.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the settings panel.
    /// </summary>
    public void ShowSettings()
    {
        this.AudioManager.PlayButtonClick();
        panelSettings.gameObject.SetActive(true);

        // Passing false refreshes the highlights without a second click sound; ShowSettings has
        // already played one.
        RefreshBubbleTapAmountButtons(false);
        RefreshSFX(false);
        RefreshBackgroundMusic(false);
        RefreshFacebookSettingsPanels();

        // These handlers are added on every ShowSettings call. CloseSettings must run once per
        // ShowSettings, or the handlers stack up and each login or logout event refreshes the
        // panels several times.
        SocialController.Object.FacebookLoggedIn += Settings_FacebookLoggedIn;
        SocialController.Object.FacebookLoggedOut += Settings_FacebookLoggedOut;
    }

    /// <summary>
    /// Removes the subscriptions made in the ShowSettings method.
    /// </summary>
    public void CloseSettings()
    {
        SocialController.Object.FacebookLoggedIn -= Settings_FacebookLoggedIn;
        SocialController.Object.FacebookLoggedOut -= Settings_FacebookLoggedOut;
    }

    /// <summary>
    /// Rates the game on the store the developer has set on the menu level controller.
    /// </summary>
    public void Rate()
    {
        this.AudioManager.PlayButtonClick();
        // A MarketPlace value with no case opens nothing, but the click sound still plays.
        switch (MarketPlace)
        {
            case MarketPlaces.GooglePlay:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.JalleNor.BubbleMatch");
                break;
            case MarketPlaces.Amazon:
                Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.JalleNor.BubbleMatch");
                break;
            case MarketPlaces.SlideMe:
                Application.OpenURL("http://slideme.org/application/bubble-match");
                break;
            case MarketPlaces.GetJar:
                Application.OpenURL("http://www.getjar.mobi/mobile/853547/Bubble-Match-by-ZENNOTIA");
                break;
            default:
                break;
        }

        HasPlayerRated = true;
        PlayerPrefs.Save();
        UpdateRateMePanel();
    }

    public void Update()
    {
        // Runs every frame; SaveScreenShot is not declared in this class.
        SaveScreenShot();
    }

    /// <summary>
    /// Sets the amount of taps to pop a bubble to the given ammount
    /// </summary>
    /// <param name="amount">A number larger than zero</param>
    public void SetBubbleTapAmount(int amount)
    {
        // PlayerPrefs.Save writes to disk at once, so the choice survives the app being killed
        // before a normal quit.
        PlayerBubbleTapAmount = amount;
        PlayerPrefs.Save();

        RefreshBubbleTapAmountButtons(true);
    }

    /// <summary>
    /// Sets whether the SFX are on or off.
    /// </summary>
    /// <param name="on">True is on</param>
    public void SetSFX(bool on)
    {
        PlayerSFX = on;
        PlayerPrefs.Save();

        RefreshSFX(true);
    }

    /// <summary>
    /// Sets whether the background music is on or off.
    /// </summary>
    /// <param name="on">True is on</param>
    public void SetBackgroundMusic(bool on)
    {
        PlayerBackgroundMusic = on;
        PlayerPrefs.Save();

        RefreshBackgroundMusic(true);
        // Applies the new setting at once rather than waiting for the next scene load.
        this.AudioManager.PlayBackgroundMusic(PlayerBackgroundMusic);
    }

    /// <summary>
    /// Loads high scores from game sparks and updates the high score scroll view.
    /// </summary>
    public void LoadHighScores()
    {
        if (SocialController.Object.IsFacebookLoggedIn)
        {
            // Already logged in, so skip the login round trip. The handler never reads its
            // argument, so null is fine.
            FacebookLoggedIn_LoadHighScores(null);
        }
        else
        {
            // The handler removes itself on the first login event. If this login never completes,
            // it stays subscribed and runs on a later login.
            SocialController.Object.FacebookLoggedIn += FacebookLoggedIn_LoadHighScores;
            SocialController.Object.LoginFacebook();
        }
    }
    /// <summary>
    /// Callback function to LoadHighScores() to load them from GameSparks after Facebook is logged in.
    /// </summary>
    /// <param name="res">Facebook login response</param>
    private void FacebookLoggedIn_LoadHighScores(AuthenticationResponse res)
    {
        // Unsubscribing first makes this a one-shot handler, so later logins do not reload the
        // list.
        SocialController.Object.FacebookLoggedIn -= FacebookLoggedIn_LoadHighScores;

        // Asks for at most 500 entries from the classic leaderboard; the callback runs when
        // GameSparks replies.
        new LeaderboardDataRequest_classicLeaderboard().SetEntryCount(500).Send((response) =>
        {
            if (response.HasErrors)
            {
                // On error the loading text stays visible and the existing rows are kept.
                ShowErrorMessage("Failed to load high scores. Please try again later.");
                Debug.LogError(response.Errors.JSON);
                return;
            }

            // Remove loading text.
            textHighScoresLoadingText.gameObject.SetActive(false);

            var panelController = panelHighScores.GetComponent<HighScoresPanelController>();
            // Clearing before adding keeps repeated loads from duplicating rows.
            panelController.Clear();

            // Create a new panel for each data row.
            foreach (var entry in response.Data)
            {
                // A missing rank or score shows as 0, and both numbers are narrowed to int.
                panelController.AddEntry(
                    (int)entry.Rank.GetValueOrDefault(),
                    entry.UserName,
                    (int)entry.GetNumberValue("score").GetValueOrDefault());
            }
        });
    }

    /// <summary>
    /// Updates and shows the error panel with the given messgae.
    /// </summary>
    /// <param name="error">Message that explains the error</param>
    public void ShowErrorMessage(string error)
    {
        textErrorMessage.text = error;
        panelError.SetActive(true);
    }

    /// <summary>
    /// Callback for when Facebook logs-in.
    /// Updates the panels if connected to GameSparks successfully, otherwise shows an error.
    /// </summary>
    /// <param name="res">Facebook authentication response</param>
    private void Settings_FacebookLoggedIn(AuthenticationResponse res)
    {
        // Each error value goes on its own line. The panels are refreshed even on failure so they
        // match the actual Facebook state.
        if (res.HasErrors)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var k in res.Errors.BaseData.Keys)
            {
                sb.AppendLine(res.Errors.GetString(k));
            }
            ShowErrorMessage(sb.ToString());
        }

        RefreshFacebookSettingsPanels();
    }

    /// <summary>
    /// The settings panels will update into the Facebook logged out panels.
    /// </summary>
    private void Settings_FacebookLoggedOut()
    {
        RefreshFacebookSettingsPanels();
    }

    /// <summary>
    /// Updates the settings panel to either show the "logged in" or "logged out" Facebook panels
    /// depending on whether the user has logged in to Facebook.
    /// </summary>
    private void RefreshFacebookSettingsPanels()
    {
        var facebookLoggedIn = SocialController.Object.IsFacebookLoggedIn;
        panelFacebookLoggedIn.gameObject.SetActive(facebookLoggedIn);
        panelFacebookLoggedOut.gameObject.SetActive(!facebookLoggedIn);
        // The name is set only from a GameSparks connect response, so it is empty until one
        // arrives.
        textFacebookLoggedInAs.text = SocialController.Object.FacebookDisplayName;
    }

    /// <summary>
    /// Updates the menu's play buttons depending on if they are enabled or not.
    /// </summary>
    private void UpdatePlayButtons()
    {
        // Save data,
        var save = PlayerSaveData;

        // Resume button.
        SetButtonEnabled(buttonResume, save.HasSaveData);
    }

    private void SetupAdvertisements()
    {
        // The second argument turns on Unity Ads test mode in development builds only.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", Debug.isDebugBuild);
    }

    private void StartLevel(PlayModes mode)
    {
        // The mode is stored statically before the load so it is already set when the Main scene
        // starts.
        Assets.LoadLevelData.PlayMode = mode;
        Application.LoadLevel("Main");
    }

    /// <summary>
    /// Updates the Bubble Tap Amount buttons to highlight the currently selected button.
    /// </summary>
    private void RefreshBubbleTapAmountButtons(bool fromButtonClick)
    {
        if (fromButtonClick)
        {
            this.AudioManager.PlayButtonClick();
        }

        // Any amount other than 1 highlights the two-taps button.
        if (PlayerBubbleTapAmount == 1)
        {
            // The selected option is fully opaque and the other is drawn at half alpha.
            SetButtonAlpha(buttonBubbleTapAmount1Time, 1f);
            SetButtonAlpha(buttonBubbleTapAmount2Times, 0.5f);
        }
        else
        {
            SetButtonAlpha(buttonBubbleTapAmount1Time, 0.5f);
            SetButtonAlpha(buttonBubbleTapAmount2Times, 1f);
        }
    }

    /// <summary>
    /// Updates the SFX buttons to highlight the currently selected button.
    /// </summary>
    private void RefreshSFX(bool fromButtonClick)
    {
        if (fromButtonClick)
        {
            this.AudioManager.PlayButtonClick();
        }

        if (PlayerSFX)
        {
            SetButtonAlpha(buttonSFXOn, 1f);
            SetButtonAlpha(buttonSFXOff, 0.5f);
        }
        else
        {
            SetButtonAlpha(buttonSFXOn, 0.5f);
            SetButtonAlpha(buttonSFXOff, 1f);
        }
    }

    /// <summary>
    /// Updates the Background Music buttons to highlight the currently selected button.
    /// </summary>
    private void RefreshBackgroundMusic(bool fromButtonClick)
    {
        if (fromButtonClick)
        {
            this.AudioManager.PlayButtonClick();
        }

        if (PlayerBackgroundMusic)
        {
            SetButtonAlpha(buttonBackgroundMusicOn, 1f);
            SetButtonAlpha(buttonBackgroundMusicOff, 0.5f);
        }
        else
        {
            SetButtonAlpha(buttonBackgroundMusicOn, 0.5f);
            SetButtonAlpha(buttonBackgroundMusicOff, 1f);
        }
    }

    /// <summary>
    /// Shows the latest current high score on the menu UI.
    /// </summary>
    private void UpdateHighScore()
    {
        textHighScore.text = PlayerHighScore.ToString();
    }

    private void UpdateRateMePanel()
    {
        // The rate-me prompt appears only for players who have not rated yet and have reached
        // level 20 or higher.
        if (!HasPlayerRated && PlayerHighestLevel >= 20)
        {
            panelRateMe.gameObject.SetActive(true);
        }
        else
        {
            panelRateMe.gameObject.SetActive(false);
        }
    }
}
