using UnityEngine;

/// <summary>
/// Plays a click and hides the assigned parent panel; the click still plays when no panel is set.
/// </summary>
public class buttonCloseController : BaseObject {

    public GameObject ParentPanel;
    public AudioManager AudioManager;

    public void CloseParentPanel()
    {
        this.AudioManager.PlayButtonClick();

        if (ParentPanel != null)
        {
            ParentPanel.gameObject.SetActive(false);
        }
    }
}
