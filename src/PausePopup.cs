/*
 * Pause popup that hides the listed objects while the game is paused and shows them again on
 * resume. Its three buttons each set a resume, exit or restart flag before closing the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PausePopup : BaseNGUIPopup {

    public bool IsResumeGameRequest { get; private set; }
    public bool IsExitGameRequest { get; private set; }
    public bool IsRestartGameRequest { get; private set; }

    [SerializeField]
    private List<GameObject> hideOnPause; 

    public void init()
    {

    }

    protected override void onPause()
    {
        base.onPause();
        // Runs after the base pause handling; onResume turns the same objects back on.
        hideOnPause.ForEach(go => go.SetActive(false));
    }

    protected override void onResume()
    {
        base.onResume();
        hideOnPause.ForEach(go => go.SetActive(true));
    }


    public void onResumeBtn()
    {
        IsResumeGameRequest = true;
        onCloseButton();
    }

    public void onExitGameBtn()
    {
        IsExitGameRequest = true;
        onCloseButton();
    }

    public void onRestartGameBtn()
    {
        IsRestartGameRequest = true;
        onCloseButton();
    }
}
