/*
 * Base behaviour shared by game scripts, bundling input, stored player settings and UI helpers.
 * The input property turns a mouse click in debug builds, or a single-finger touch in other
 * builds, into a signal that fires once per press. Each player property reads or writes one
 * PlayerPrefs key on every access, with nothing cached, and booleans are stored as 1 or 0. Ads are
 * shown by a coroutine that waits until the ad service reports it is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Save;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class BaseObject : MonoBehaviour {
    /// <summary>
    /// Remembers that the left button is already down, so holding it reports only one press; it is
    /// set on the down edge and cleared on release.
    /// </summary>
    bool _mouseButtonDownLastFrame;

    /*
     * ---------------------------------------------
     * 
     * Accessors / Mutators
     * 
     * ----------------------------------------------
     */

    // Either return if the mouse button was down (on Computer) or if a Touch was done (on device)
    public bool IsMouseButtonOrTouchDown {
        get {
            // Debug builds, which include the editor, use the mouse: true only on the first read
            // after the button goes down, and false on later reads while it is held, so a second
            // reader in the same frame sees false.
            if (Debug.isDebugBuild) {
                bool mouseButtonDown = Input.GetMouseButton(0);
                if (_mouseButtonDownLastFrame == false && mouseButtonDown == true) {
                    _mouseButtonDownLastFrame = mouseButtonDown;
                    return true;
                } else if (mouseButtonDown == false) {
                    _mouseButtonDownLastFrame = false;
                    return false;
                } else {
                    return false;
                }
            } else {
                // Other builds count a press only when exactly one finger is touching and that
                // touch began this frame; multi-finger touches never register.
                return Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began;
            }
        }
    }

    public int PlayerHighScore {
        get {
            return PlayerPrefs.GetInt("highscore");
        }

        set {
            PlayerPrefs.SetInt("highscore", value);
        }
    }

    /// <summary>
    /// Any stored nonzero value reads as true; a missing key reads false here, but true for sfx,
    /// background music and the isfirst flags.
    /// </summary>
    public bool HasPlayerRated {
        get {
            return PlayerPrefs.GetInt("hasrated", 0) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("hasrated", value ? 1 : 0);
        }
    }

    public int PlayerHighestLevel {
        get {
            return PlayerPrefs.GetInt("highestlevel");
        }

        set {
            PlayerPrefs.SetInt("highestlevel", value);
        }
    }

    public int PlayerBubbleTapAmount {
        get {
            return PlayerPrefs.GetInt("bubbletapamount", 1);
        }

        set {
            PlayerPrefs.SetInt("bubbletapamount", value);
        }
    }

    public bool PlayerSFX {
        get {
            return PlayerPrefs.GetInt("sfx", 1) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("sfx", value ? 1 : 0);
        }
    }

    public bool PlayerBackgroundMusic {
        get {
            return PlayerPrefs.GetInt("backgroundmusic", 1) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("backgroundmusic", value ? 1 : 0);
        }
    }

    public SaveData PlayerSaveData {
        get {
            // Each read rebuilds a SaveData from the stored string, or from String.Empty when the
            // key is absent, so changes to the returned value are kept only once they are assigned
            // back through the setter.
            string saveDataJson = PlayerPrefs.GetString("savedata", String.Empty);
            return new SaveData(saveDataJson);
        }

        set {
            PlayerPrefs.SetString("savedata", value.ToString());
        }
    }

    public int PlayerGoldenKeys {
        get {
            return PlayerPrefs.GetInt("goldenkeys", 0);
        }

        set {
            PlayerPrefs.SetInt("goldenkeys", value);
        }
    }

    public bool PlayerIsFirstGoldenKey {
        get {
            return PlayerPrefs.GetInt("isfirstgoldenkey", 1) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("isfirstgoldenkey", value ? 1 : 0);
        }
    }

    public int PlayerMedicineBalls {
        get {
            return PlayerPrefs.GetInt("medicineballs", 0);
        }

        set {
            PlayerPrefs.SetInt("medicineballs", value);
        }
    }

    public bool PlayerIsFirstMedicineBall {
        get {
            return PlayerPrefs.GetInt("isfirstmedicineball", 1) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("isfirstmedicineball", value ? 1 : 0);
        }
    }

    public bool PlayerIsFirstInfectedBubble {
        get {
            return PlayerPrefs.GetInt("isfirstinfectedbubble", 1) == 0 ? false : true;
        }

        set {
            PlayerPrefs.SetInt("isfirstinfectedbubble", value ? 1 : 0);
        }
    }

    /*
     * ---------------------------------------------
     * 
     * Methods
     * 
     * ----------------------------------------------
     */

    // Shows a Unity advertisement
    public void ShowAdvertisement() {
        // Each call starts its own waiting coroutine, so several calls made before an ad is ready
        // each end in a Show call.
        StartCoroutine(ShowAdvertisementWhenReady());
    }

    public void SaveScreenShot() {

    }

    protected Color CreateColorWithAlpha(Color old, float newAlpha) {
        return new Color(old.r, old.g, old.b, newAlpha);
    }

    // Sets a buttons alpha
    protected void SetButtonAlpha(Button button, float alpha) {
        CanvasRenderer renderer = button.GetComponent<CanvasRenderer>();
        renderer.SetAlpha(alpha);
    }

    // Sets a buttons enabled flag and alpha
    protected void SetButtonEnabled(Button button, bool enabled) {
        // Disabled buttons are drawn at half opacity; for example, false gives interactable false
        // and alpha 0.5.
        float alpha = enabled ? 1 : 0.5f;

        button.interactable = enabled;
        SetButtonAlpha(button, alpha);
    }

    private IEnumerator ShowAdvertisementWhenReady() {
        while (!Advertisement.IsReady()) {
            yield return null;
        }

        Advertisement.Show();
    }
}
