/*
 * Keeps a toggle in step with GameSettings.music. Start subscribes to the change event and
 * refreshes at once. onButton only flips the setting; the toggle changes when the event calls
 * UpdateToggle.
 */
using UnityEngine;
using Utils.SingletonComponentProvider;

public class MusicButtonController : MonoBehaviour {

    public UIToggle _isMusicToggle;

    private GameSettings gameSettings;

    void Start()
    {
        gameSettings = ComponentProvider.GetProviderComponent<GameSettings>();
        gameSettings.musicChangeEventHandler += UpdateToggle;
        UpdateToggle();
    }

    void OnDestroy()
    {
        // Stops the settings event from calling into this object after it is destroyed.
        gameSettings.musicChangeEventHandler -= UpdateToggle;
    }

    private void UpdateToggle()
    {
        _isMusicToggle.value = gameSettings.music;
    }

    public void onButton()
    {
        gameSettings.music = !gameSettings.music;
    }
	

}
