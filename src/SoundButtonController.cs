/*
 * Keeps a toggle in step with GameSettings.sound. Start subscribes to the change event and
 * refreshes at once. onButton only flips the setting; the toggle changes when the event calls
 * UpdateToggle.
 */
using UnityEngine;
using Utils.SingletonComponentProvider;

public class SoundButtonController : MonoBehaviour
{

    public UIToggle _isSoundToggle;

    private GameSettings gameSettings;

    void Start()
    {
        gameSettings = ComponentProvider.GetProviderComponent<GameSettings>();
        gameSettings.soundChangeEventHandler += UpdateToggle;
        UpdateToggle();
    }

    void OnDestroy()
    {
        // Stops the settings event from calling into this object after it is destroyed.
        gameSettings.soundChangeEventHandler -= UpdateToggle;
    }

    private void UpdateToggle()
    {
        _isSoundToggle.value = gameSettings.sound;
    }

    public void onButton()
    {
        gameSettings.sound = !gameSettings.sound;
    }
}
