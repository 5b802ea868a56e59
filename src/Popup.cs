using UnityEngine;

/// <summary>
/// Base of every popup PopupManager opens; the manager pauses it while another popup is on top
/// and resumes it when that one closes.
/// </summary>
public abstract class Popup : MonoBehaviour, IPopup
{
    public bool IsPaused { get; private set; }

    public void pause()
    {
        IsPaused = true;
        onPause();
    }

    public void resume()
    {
        IsPaused = false;
        onResume();
    }

    protected virtual void onPause()
    {
    }

    protected virtual void onResume()
    {
    }
}
