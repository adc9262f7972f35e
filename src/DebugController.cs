/*
 * Debug helpers that overwrite the player values inherited from BaseObject. Each setter assigns
 * one value and then calls PlayerPrefs.Save, so the change is written to disk at once instead of
 * waiting for the application to quit.
 */
using UnityEngine;

public class DebugController : BaseObject
{

    public DebugController()
    {

    }

    public void SetHighScore(int score)
    {
        PlayerHighScore = score;
        PlayerPrefs.Save();
    }

    public void SetGoldenKeys(int keys)
    {
        PlayerGoldenKeys = keys;
        PlayerPrefs.Save();
    }

    public void SetMedicineBalls(int balls)
    {
        PlayerMedicineBalls = balls;
        PlayerPrefs.Save();
    }

    public void SetIsFirstGoldenKey(bool isFirst)
    {
        PlayerIsFirstGoldenKey = isFirst;
        PlayerPrefs.Save();
    }

    public void SetIsFirstMedicineBall(bool isFirst)
    {
        PlayerIsFirstMedicineBall = isFirst;
        PlayerPrefs.Save();
    }

    public void SetIsFirstInfectedBubble(bool isFirst)
    {
        PlayerIsFirstInfectedBubble = isFirst;
        PlayerPrefs.Save();
    }
}
