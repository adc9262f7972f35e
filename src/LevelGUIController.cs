using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Assets.Scripts.Effects;
using Assets.Scripts.Social;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Messages;

/// <summary>
/// Controller for Level GUI
/// </summary>
public class LevelGUIController : BaseObject {

    public AudioManager AudioManager;

    /// <summary>
    /// Error panel
    /// </summary>
    public GameObject panelError;

    /// <summary>
    /// Error message
    /// </summary>
    public Text textErrorMessage;

    /// <summary>
    /// Message panel
    /// </summary>
    public GameObject panelMessage;

    /// <summary>
    /// Message
    /// </summary>
    public Text textMessage;

    /// <summary>
    /// Golden key first panel
    /// </summary>
    public GameObject panelFirstGoldenKey;

    /// <summary>
    /// Medicine ball first panel
    /// </summary>
    public GameObject panelFirstMedicineBall;

    /// <summary>
    /// Infected bubble first panel
    /// </summary>
    public GameObject panelFirstInfectedBubble;

    /// <summary>
    /// Text points GUI
    /// </summary>
    public Text textPoints;

    /// <summary>
    /// Text current level
    /// </summary>
    public Text textCurrentLevel;

    /// <summary>
    /// Text fps GUI
    /// </summary>
    public Text textFPS;

    /// <summary>
    /// Text level pass
    /// </summary>
    public Text textLevelPass;

    /// <summary>
    /// Text level pass description
    /// </summary>
    public Text textLevelPassText;
    
	/// <summary>
	/// Text for required points
	/// </summary>
	public Text textRequiredPoints;

	/// <summary>
	/// Text high score
	/// </summary>
	public Text textHighScore;

	/// <summary>
	/// Text obtain score
	/// </summary>
	public Text textObtainedScore;

    /// <summary>
    /// Description for obtain score text
    /// </summary>
	public Text textObtainedScoreText;

	/// <summary>
	/// Text always showing the points that can be obtained on the current move
	/// </summary>
	public Text textPotentialScore;

    /// <summary>
    /// Text target points
    /// </summary>
    public Text textTargetPoints;

    /// <summary>
    /// Description for target points
    /// </summary>
    public Text textTargetPointsText;

  	/// <summary>
  	/// Display text telling the player this is challenge mode
  	/// </summary>
  	public Text textChallengeMode;
  	
  	/// <summary>
  	/// Display text telling the player this is classic mode
  	/// </summary>
  	public Text textClassicMode;
  	
  	/// <summary>
  	/// Text showing the high score on game over
  	/// </summary>
  	public Text textNewHighScore;

	/// <summary>
	/// The paused title GUI
	/// </summary>
	public Image textPaused;
	
	/// <summary>
	/// Show good text
	/// </summary>
	public Image imageGood;
	
	/// <summary>
	/// Show great text
	/// </summary>
	public Image imageGreat;
	
	/// <summary>
	/// Show wow text
	/// </summary>
	public Image imageWow;
	
	/// <summary>
	/// Show awesome text
	/// </summary>
	public Image imageAwesome;
	
	/// <summary>
	/// Show "How did you do that" text
	/// </summary>
	public Image imageHowDidYouDoThat;
	
	/// <summary>
	/// The pause button
	/// </summary>
	public Button buttonPause;
	
	/// <summary>
	/// The resume button
	/// </summary>
	public Button buttonResume;
	
	/// <summary>
	/// The quit button
	/// </summary>
    public Button buttonQuit;

    /// <summary>
    /// The debug button
    /// </summary>
    public Button buttonDebug;

    /// <summary>
    /// The use golden key button
    /// </summary>
    public Button buttonUseGoldenKey;

	/// <summary>
	/// The sfx button
	/// </summary>
	public Button buttonSFXOn;
	
	/// <summary>
	/// The sfx button
	/// </summary>
	public Button buttonSFXOff;
	
	/// <summary>
	/// The background music button
	/// </summary>
	public Button buttonBackgroundMusicOn;
	
	/// <summary>
	/// The background music button
	/// </summary>
	public Button buttonBackgroundMusicOff;

	/// <summary>
	/// Reference to the panel shown when the level changes.
	/// Contains the level pass and target points text
	/// </summary>
	public Image panelNextLevel;

	/// <summary>
	/// Pause buttons
	/// </summary>
	public Image panelPauseButtons;
	
	/// <summary>
	/// Panel containing all the game over GUI
	/// </summary>
	public Image panelNewHighScore;

    /// <summary>
    /// The panel used to display a new global high score message
    /// </summary>
    public GameObject panelNewHighScoreNotification;

    /// <summary>
    /// Text showing the from value of where the user landed on the leaderboard
    /// </summary>
    public Text textNewHighScoreFrom;

    /// <summary>
    /// Text showing the to value of where the user landed on the leaderboard
    /// </summary>
    public Text textNewHighScoreTo;

    /// <summary>
    /// Text for displaying the numbers of golden keys the player has
    /// </summary>
    public Text textNumberOfGoldenKeys;
    
    /// <summary>
    /// The medicine ball image
    /// </summary>
	public Image imageMedicineBall;

	/// <summary>
	/// Text for displaying the number of medicine balls the player has
	/// </summary>
    public Text textNumberOfMedicineBalls;
    
    /// <summary>
    /// The current displayed obtained points display
    /// </summary>
    public Image CurrentImagePointsWordDisplaying
    {
        get { return _currentImagePointsWordDisplaying; }
        set { _currentImagePointsWordDisplaying = value; }
    }
    private Image _currentImagePointsWordDisplaying;
    
    /// <summary>
    /// The timer to keep track of how long to display the text "Obtained Points"
    /// </summary>
    public float ObtainedPointsGUITimer
    {
        get { return _obtainedPointsGUITimer; }
        set { _obtainedPointsGUITimer = value; }
    }
    private float _obtainedPointsGUITimer;

    /// <summary>
    /// The time in seconds it will stay on screen for
    /// </summary>
    public float ObtainedPointsGUITimeToDisplay
    {
        get { return _obtainedPointsGUITimeToDisplay; }
        set { _obtainedPointsGUITimeToDisplay = value; }
    }
    private float _obtainedPointsGUITimeToDisplay = 2;
    
    /// <summary>
    /// The timer to keep track of how long the 'level pass' text will display after a level change
    /// </summary>
	public float CurrentLevelGUITimer
    {
        get { return _currentLevelGUITimer; }
        set { _currentLevelGUITimer = value; }
    }
    private float _currentLevelGUITimer;
    
    /// <summary>
    /// How long the 'level pass' should display on the screen 
    /// </summary>
    public float CurrentLevelGUITimeToDisplay
    {
        get { return _currentLevelGUITimeToDisplay; }
        set { _currentLevelGUITimeToDisplay = value; }
    }
    private float _currentLevelGUITimeToDisplay = 2;

    /// <summary>
    /// The number of fps
    /// </summary>
    public int Fps
    {
    	get { return _fps; }
    	set { _fps = value; }
    }
    private int _fps;
    
    /// <summary>
    /// The fps timer
    /// </summary>
    public float FpsTimer
    {
    	get { return _fpsTimer; }
    	set { _fpsTimer = value; }
    }
    private float _fpsTimer;

    /// <summary>
    /// Initialize scores and buttons
    /// </summary>
    private void Start()
    {
        // Start shows level 1 with zero points; UpdateCurrentLevel also activates the next-level
        // panel, so it fades in on every scene load.
        UpdatePlayerPoints(0);
        UpdateRequiredPoints(0);
        UpdateCurrentLevel(1);
        SetPotentialScore(0, 0);

        RefreshPlayerGoldenKeys();
        RefreshPlayerMedicineBalls();

        textObtainedScore.gameObject.SetActive(false);
        textObtainedScoreText.gameObject.SetActive(false);
        panelFirstGoldenKey.gameObject.SetActive(false);
        panelNewHighScoreNotification.gameObject.SetActive(false);

        panelError.SetActive(false);
        panelMessage.SetActive(false);

        // The debug button and FPS counter appear only in development builds; release builds keep
        // both hidden from the first frame.
        buttonDebug.gameObject.SetActive(Debug.isDebugBuild);
        textFPS.gameObject.SetActive(Debug.isDebugBuild);
    }

    /// <summary>
    /// Update any GUI if applicable
    /// </summary>
    private void Update()
    {
    	UpdateFPS();
        UpdateCurrentLevelGUI();
        UpdateObtainedScoreGUI();
        // Called every frame, after the GUI fades have been updated for this frame.
        SaveScreenShot();
    }

    /// <summary>
    /// Refresh the player's golden keys
    /// </summary>
    private void RefreshPlayerGoldenKeys()
    {
        textNumberOfGoldenKeys.text = PlayerGoldenKeys.ToString();
        // The use-key button is enabled only while the player holds at least one golden key.
        SetButtonEnabled(buttonUseGoldenKey, PlayerGoldenKeys > 0);
    }

    /// <summary>
    /// Refresh the player's medicine balls
    /// </summary>
    private void RefreshPlayerMedicineBalls()
    {
        // Update the image color based on whether there are more than 0
        var color = imageMedicineBall.color;
        // With no medicine balls left, the icon is drawn at half opacity instead of being hidden,
        // so the counter stays in place.
        color.a = PlayerMedicineBalls > 0 ? 1 : 0.5f;
        imageMedicineBall.color = color;

        textNumberOfMedicineBalls.text = PlayerMedicineBalls.ToString();
    }

    /// <summary>
    /// Update the obtained score GUI to fade out on a timer
    /// </summary>
    private void UpdateObtainedScoreGUI()
    {
        if (textObtainedScore.IsActive())
        {
            ObtainedPointsGUITimer += Time.deltaTime;
            // Fraction of the display time used up, from 0 to 1. For example, with the default 2
            // seconds and 0.5 seconds elapsed this is 0.25, so alpha is 0.75.
            float percentAlpha = (ObtainedPointsGUITimer / ObtainedPointsGUITimeToDisplay);

            var color = textObtainedScore.color;
            // The alpha can go slightly below zero on the last frame before the check below
            // deactivates the text.
            color.a = 1 - percentAlpha;
            textObtainedScore.color = color;

            color = textObtainedScoreText.color;
            color.a = 1 - percentAlpha;
            textObtainedScoreText.color = color;
            
            if (CurrentImagePointsWordDisplaying != null)
            {
                color = CurrentImagePointsWordDisplaying.color;
                color.a = 1 - percentAlpha;
                CurrentImagePointsWordDisplaying.color = color;
            }

            // Once the display time is up, the objects are hidden and the timer is reset, so the
            // next activation starts fully opaque.
            if (ObtainedPointsGUITimer >= ObtainedPointsGUITimeToDisplay)
            {
                textObtainedScore.gameObject.SetActive(false);
                textObtainedScoreText.gameObject.SetActive(false);
                
                if (CurrentImagePointsWordDisplaying != null)
                    CurrentImagePointsWordDisplaying.gameObject.SetActive(false);
                
                ObtainedPointsGUITimer = 0;
            }
        }
        else
        {
            // While inactive, the timer is held at zero and the combo word stays hidden, so a
            // stale image cannot linger after the score text is hidden elsewhere.
            textObtainedScore.gameObject.SetActive(false);
            textObtainedScoreText.gameObject.SetActive(false);
            
            if (CurrentImagePointsWordDisplaying != null)
                CurrentImagePointsWordDisplaying.gameObject.SetActive(false);
            
            ObtainedPointsGUITimer = 0;
        }
    }

    /// <summary>
    /// Update the current level GUI to fade out on a timer
    /// </summary>
    private void UpdateCurrentLevelGUI()
    {
        if (panelNextLevel.gameObject.activeSelf)
        {
            CurrentLevelGUITimer += Time.deltaTime;

            // The panel stays fully opaque for the first 80% of the display time and fades over
            // the last 20%. With the default 2 seconds, the fade runs from 1.6 to 2.0 seconds.
            float startFadeOutSeconds = CurrentLevelGUITimeToDisplay * 0.8f;
            if (CurrentLevelGUITimer >= startFadeOutSeconds)
            {
				float totalFadeSeconds = CurrentLevelGUITimeToDisplay * 0.2f;
				float fadeLeftSeconds = CurrentLevelGUITimeToDisplay - CurrentLevelGUITimer;

				CanvasRenderer cr = panelNextLevel.GetComponent<CanvasRenderer>();
				// Alpha falls linearly from 1 to 0 across the fade window. At a timer of 1.8 with
				// the default 2 seconds: (1 / 0.4) * 0.2 = 0.5.
				float alpha = (1 / totalFadeSeconds) * fadeLeftSeconds;
				cr.SetAlpha(alpha);
                UpdatePanelNextLevelAlpha(alpha);

                // Alpha is restored to 1 after the panel is hidden, so the next UpdateCurrentLevel
                // shows it fully opaque.
                if (fadeLeftSeconds <= 0)
                {
                    CurrentLevelGUITimer = 0;
					panelNextLevel.gameObject.SetActive(false);
                    cr.SetAlpha(1);
                    UpdatePanelNextLevelAlpha(1);
                }
            }
        }
    }

    /// <summary>
    /// Update the target points and level pass alpha
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void UpdatePanelNextLevelAlpha(float alpha)
    {
        textTargetPoints.color = CreateColorWithAlpha(textTargetPoints.color, alpha);
        textTargetPointsText.color = CreateColorWithAlpha(textTargetPointsText.color, alpha);
        textLevelPass.color = CreateColorWithAlpha(textLevelPass.color, alpha);
        textLevelPassText.color = CreateColorWithAlpha(textLevelPassText.color, alpha);
    }

    /// <summary>
    /// Update FPS
    /// </summary>
    private void UpdateFPS()
    {
    	Fps++;
    	FpsTimer += Time.deltaTime;
    	
    	// Counts frames over roughly one second and then shows the count as the frame rate, along
    	// with the main camera resolution.
    	if (FpsTimer >= 1)
    	{
    		textFPS.text = string.Format("FPS: {0} @ {1}x{2}", Fps, Camera.main.pixelWidth, Camera.main.pixelHeight);
    		Fps = 0;
    		FpsTimer = 0;
    	}
    }
    
    /// <summary>
    /// Refresh the SFX buttons
    /// </summary>
    private void RefreshSFXButtons(bool fromButtonClick)
    {
		// The click sound plays only when the refresh comes from the player pressing a button, not
		// when the pause menu opens.
		if (fromButtonClick)
			AudioManager.PlayButtonClick();

    	// The active choice is drawn at full opacity and the other at half opacity.
    	if (PlayerSFX)
    	{
			SetButtonAlpha(buttonSFXOn, 1.0f);
			SetButtonAlpha(buttonSFXOff, 0.5f);
    	}
    	else
    	{
			SetButtonAlpha(buttonSFXOn, 0.5f);
			SetButtonAlpha(buttonSFXOff, 1.0f);
    	}
    }
    
    /// <summary>
    /// Refresh the background music buttons
    /// </summary>
    private void RefreshBackgroundMusicButtons(bool fromButtonClick)
    {
		if (fromButtonClick)
			AudioManager.PlayButtonClick();

    	if (PlayerBackgroundMusic)
    	{
			SetButtonAlpha(buttonBackgroundMusicOn, 1.0f);
			SetButtonAlpha(buttonBackgroundMusicOff, 0.5f);
    	}
    	else
    	{
			SetButtonAlpha(buttonBackgroundMusicOn, 0.5f);
			SetButtonAlpha(buttonBackgroundMusicOff, 1.0f);
    	}
    }
    
    /// <summary>
    /// Show an error
    /// </summary>
    /// <param name="error">Error.</param>
	public void ShowErrorMessage(string error)
    {
        textErrorMessage.text = error;
        panelError.SetActive(true);
    }
    
    /// <summary>
    /// Show a message
    /// </summary>
    /// <param name="message">Message.</param>
    public void ShowMessage(string message)
    {
        textMessage.text = message;
        panelMessage.SetActive(true);
    }

	/// <summary>
	/// Set the play mode, classic or challenge mode
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void SetPlayMode(PlayModes mode)
	{
		textClassicMode.gameObject.SetActive(false);
		textChallengeMode.gameObject.SetActive(false);

		if (mode == PlayModes.Classic)
			textClassicMode.gameObject.SetActive(true);
		else if (mode == PlayModes.Challenge)
			textChallengeMode.gameObject.SetActive(true);
	}

	/// <summary>
	/// Submit high score to a leaderboard
	/// </summary>
	public void SubmitHighScore()
	{
		// Subscribes before checking login, so an asynchronous login completion reaches the
		// handler. The handler removes itself, so each call submits once.
		SocialController.Object.FacebookLoggedIn += FacebookLoggedIn_SubmitHighScore;
		
		if (SocialController.Object.IsFacebookLoggedIn)
		{
			// Already logged in, so this submits straight away with no authentication response;
			// the handler never reads the argument.
			FacebookLoggedIn_SubmitHighScore(null);
		}
		else
		{
			SocialController.Object.LoginFacebook();
		}
	}

	/// <summary>
	/// Event just after Facebook has logged in
	/// </summary>
	/// <param name="response">Response.</param>
	private void FacebookLoggedIn_SubmitHighScore(AuthenticationResponse response)
	{
		// Unsubscribes first, so later login events from elsewhere do not submit the score again.
		SocialController.Object.FacebookLoggedIn -= FacebookLoggedIn_SubmitHighScore;
		
		// Registers the callback for the leaderboard's new-high-score message, which reports the
		// rank moving from GlobalFrom to GlobalTo.
		SocialController.Object.SetNewHighScoreAction((NewHighScoreMessage m) => 
		{
			if (m.HasErrors)
			{
				ShowErrorMessage("It looks like you got a new high score on the leaderboard, but something went wrong :( Please check the leaderboard to be sure.");
				Debug.Log(m.JSONString);
			}
			else
			{
				panelNewHighScoreNotification.gameObject.SetActive(true);
				textNewHighScoreFrom.text = m.RankDetails.GlobalFrom.ToString();
				textNewHighScoreTo.text = m.RankDetails.GlobalTo.ToString();
			}
		});
		
		// Submits the stored player high score, not the score of the current run.
		SocialController.Object.SubmitHighScore(PlayerHighScore,
		                                        (string json) => 
		{
			ShowMessage("Your score has been successfully submitted!");
			Debug.Log("===========");
			Debug.Log(json);
			Debug.Log("===========");
		},
		(string json) => 
		{
			ShowErrorMessage("Failed to submit your high score. Please try again later.");
			Debug.Log(json);
		});
	}
    
    /// <summary>
    /// Set paused mode
    /// </summary>
    /// <param name="paused">Paused.</param>
    /// <param name="hideQuitButton">Hide the quit button.</param>
    public void SetPaused(bool paused, bool hideQuitButton)
    {
        buttonPause.gameObject.SetActive(!paused);
        panelPauseButtons.gameObject.SetActive(paused);
        // The quit button shows only while paused, and only when the caller allows it.
        buttonQuit.gameObject.SetActive(paused && !hideQuitButton);
        
        if (paused)
        {
        	// Pushing the level timer to its full duration makes the next-level panel finish its
        	// fade and hide on the next frame.
        	CurrentLevelGUITimer = CurrentLevelGUITimeToDisplay;

	    	if (PlayerSFX)
	    	{
				SetButtonAlpha(buttonSFXOn, 1.0f);
				SetButtonAlpha(buttonSFXOff, 0.5f);
	    	}
	    	else
	    	{
				SetButtonAlpha(buttonSFXOn, 0.5f);
				SetButtonAlpha(buttonSFXOff, 1.0f);
	    	}
        }

        textPaused.gameObject.SetActive(paused);
        
        // The button alphas are refreshed whether or not the game is paused, without a click
        // sound.
        RefreshSFXButtons(false);
        RefreshBackgroundMusicButtons(false);
    }
    
    /// <summary>
    /// Update and set player SFX pref
    /// </summary>
    public void SetSFX(bool on)
    {
        PlayerSFX = on;
        // Saves the preference to disk at once, so the choice survives a quit or crash.
        PlayerPrefs.Save();

		RefreshSFXButtons(true);
    }
    
    /// <summary>
    /// Update and set player background music pref
    /// </summary>
    public void SetBackgroundMusic(bool on)
    {
        PlayerBackgroundMusic = on;
        PlayerPrefs.Save();

        RefreshBackgroundMusicButtons(true);
        // Background music starts or stops at once to match the new preference.
        AudioManager.PlayBackgroundMusic(PlayerBackgroundMusic);
    }

    /// <summary>
    /// Set game over state
    /// </summary>
    /// <param name="gameOver">If set to true game over.</param>
    /// <param name="score">Optional score.</param>
    public void SetGameOver(bool gameOver, int score = 0)
    {
        buttonPause.gameObject.SetActive(!gameOver);

        textNewHighScore.text = score.ToString();
        // The new-high-score panel shows only when this score equals the stored high score. A tie
        // with an older high score also shows it, and a score of 0 shows it when no high score has
        // been recorded yet.
        panelNewHighScore.gameObject.SetActive(score == PlayerHighScore);
    }
    
    /// <summary>
    /// Update the Player points GUI
    /// </summary>
    /// <param name="points">Points.</param>
    public void UpdatePlayerPoints(int points)
    {
        textPoints.text = points.ToString();
    }
    
    /// <summary>
    /// Update the required points
    /// </summary>
    /// <param name="points">Points.</param>
    public void UpdateRequiredPoints(int points)
    {
		textRequiredPoints.text = points.ToString();
		// The required points appear both in the HUD and on the next-level panel.
		textTargetPoints.text = points.ToString();
    }
    
    /// <summary>
    /// Update the high score GUI
    /// </summary>
    /// <param name="points">Points.</param>
    public void UpdateHighScore(int points)
    {
    	textHighScore.text = points.ToString();
    }
    
    /// <summary>
    /// Display the potential points score
    /// </summary>
    public void SetPotentialScore(int points, int numberOfBubbles)
    {
    	// Both values zero means there is no pending move, so the line is hidden rather than
    	// reading "0 bubbles: 0 points".
    	if (points == 0 && numberOfBubbles == 0)
    	{
    		textPotentialScore.gameObject.SetActive(false);
    		return;
    	}
    	
    	textPotentialScore.text = string.Format("{0} bubbles: {1} points", numberOfBubbles, points);
    	textPotentialScore.gameObject.SetActive(true);
        // The potential and obtained score texts take turns: showing one hides the other.
        textObtainedScore.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Levels are complete, update the current panel GUI
    /// </summary>
    /// <param name="currentLevel">Current level.</param>
    public void UpdateCurrentLevel(int currentLevel)
    {
        textCurrentLevel.text = currentLevel.ToString();
        textLevelPass.text = currentLevel.ToString();
        panelNextLevel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Display the obtained points and text
    /// </summary>
    /// <param name="points">Points to display.</param>
    /// <param name="numberOfBubbles">Number of bubbles that was popped</param>
    public void UpdateObtainedScore(int points, int numberOfBubbles)
    {
        textObtainedScore.gameObject.SetActive(true);
        textObtainedScoreText.gameObject.SetActive(true);
        
        textPotentialScore.gameObject.SetActive(false);

        textObtainedScore.text = points.ToString();
        // Restarts the fade, so a new score during an ongoing fade is shown fully opaque for the
        // whole display time.
        ObtainedPointsGUITimer = 0;
        
        // Just in case we're fading out, reset the alpha
        var color = textCurrentLevel.color;
        color.a = 1;
        textCurrentLevel.color = color;
        
        // Deactivate all the images that convey positive feedback based on
        // the number of bubbles popped
        imageGood.gameObject.SetActive(false);
        imageGreat.gameObject.SetActive(false);
        imageWow.gameObject.SetActive(false);
        imageAwesome.gameObject.SetActive(false);
        imageHowDidYouDoThat.gameObject.SetActive(false);
        
        // Identify what to display based on the number of bubbles that were popped
        if (numberOfBubbles >= 12)
        {
            CurrentImagePointsWordDisplaying = imageHowDidYouDoThat;
            imageHowDidYouDoThat.gameObject.SetActive(true);
        }
        else if (numberOfBubbles >= 10)
        {
            CurrentImagePointsWordDisplaying = imageAwesome;
            imageAwesome.gameObject.SetActive(true);
        }
        else if (numberOfBubbles >= 6)
        {
            CurrentImagePointsWordDisplaying = imageWow;
            imageWow.gameObject.SetActive(true);
        }
        else if (numberOfBubbles >= 4)
        {
            CurrentImagePointsWordDisplaying = imageGreat;
            imageGreat.gameObject.SetActive(true);
        }
        else if (numberOfBubbles >= 2)
        {
            CurrentImagePointsWordDisplaying = imageGood;
            imageGood.gameObject.SetActive(true);
        }
        else
        {
            // Clearing the reference stops the fade code from touching a word left over from an
            // earlier pop.
            CurrentImagePointsWordDisplaying = null;
        }
        
        if (CurrentImagePointsWordDisplaying != null)
            CurrentImagePointsWordDisplaying.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Update the number of golden keys
    /// </summary>
    public void UpdateGoldenKeys()
    {
        RefreshPlayerGoldenKeys();

        // The first-time panel shows only once per player, because the flag is cleared as soon as
        // the panel opens.
        if (PlayerIsFirstGoldenKey)
        {
            panelFirstGoldenKey.gameObject.SetActive(true);
            PlayerIsFirstGoldenKey = false;
        }

        // Expects a ParticleSystem under the key counter and a TextSizeJump on it. Either missing
        // causes a null reference here.
        var particleController = textNumberOfGoldenKeys.GetComponentInChildren<ParticleSystem>();
        particleController.Play();

        var textController = textNumberOfGoldenKeys.GetComponent<TextSizeJump>();
        textController.Jump();
    }
    
    /// <summary>
    /// Update the number of medicine balls
    /// </summary>
    public void UpdateMedicineBalls()
    {
        RefreshPlayerMedicineBalls();

        if (PlayerIsFirstMedicineBall)
        {
            panelFirstMedicineBall.gameObject.SetActive(true);
            PlayerIsFirstMedicineBall = false;
        }
        
        var particleController = textNumberOfMedicineBalls.GetComponentInChildren<ParticleSystem>();
        particleController.Play();
        
        var textController = textNumberOfMedicineBalls.GetComponent<TextSizeJump>();
        textController.Jump();
    }

	/// <summary>
	/// Show the first infected bubble popping panel
	/// </summary>
	public void ShowFirstInfectedBubble()
	{
		if (PlayerIsFirstInfectedBubble)
		{
			panelFirstInfectedBubble.gameObject.SetActive(true);
			PlayerIsFirstInfectedBubble = false;
		}
	}
}
