/*
 * Stores player flags in PlayerPrefs as 1/0 integers and saves each write at once; music and sound
 * default to on, hint flags to off. Changing an audio flag stores it, reapplies both mute states
 * to Master Audio from the stored values, then raises that flag's event.
 */
using System;
using UnityEngine;

/// <summary>
/// Player settings on the provider object, kept in PlayerPrefs: music and sound (applied to Master
/// Audio) and the "hint already shown" flags.
/// </summary>
public class GameSettings : MonoBehaviour
{
    private const string MusicKey = "music";
    private const string SoundKey = "sound";
    private const string LobbyHintKey = "IsLobbyHintShowed";
    private const string UpgradesPopupHintKey = "IsUpgradesPopupHintShowed";
    private const string WinPopupHintKey = "IsWinPopupHintShowed";

    public event Action musicChangeEventHandler;
    public event Action soundChangeEventHandler;

    private void Awake()
    {
        // Applies the saved mute states at start; otherwise they would reach Master Audio only on
        // the first change.
        ApplyAudio();
    }

    /// <summary>
    /// Setting a new value saves it, mutes or unmutes the playlists and raises the change event.
    /// </summary>
    public bool music
    {
        get { return GetFlag(MusicKey, true); }
        set { SetAudioFlag(MusicKey, value, musicChangeEventHandler); }
    }

    public bool sound
    {
        get { return GetFlag(SoundKey, true); }
        set { SetAudioFlag(SoundKey, value, soundChangeEventHandler); }
    }

    public bool IsLobbyHintShowed
    {
        get { return GetFlag(LobbyHintKey, false); }
        set { SetFlag(LobbyHintKey, value); }
    }

    public bool IsUpgradesPopupHintShowed
    {
        get { return GetFlag(UpgradesPopupHintKey, false); }
        set { SetFlag(UpgradesPopupHintKey, value); }
    }

    public bool IsWinPopupHintShowed
    {
        get { return GetFlag(WinPopupHintKey, false); }
        set { SetFlag(WinPopupHintKey, value); }
    }

    private void SetAudioFlag(string key, bool value, Action changed)
    {
        // Compares against the stored value with the same default, so setting an unchanged flag
        // saves nothing and raises no event.
        if (value == GetFlag(key, true))
            return;
        // Saving must come first, because ApplyAudio reads music and sound back from PlayerPrefs.
        SetFlag(key, value);
        ApplyAudio();
        if (changed != null)
            changed();
    }

    private void ApplyAudio()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = !music;
        DarkTonic.MasterAudio.MasterAudio.MixerMuted = !sound;
    }

    private static bool GetFlag(string key, bool defaultValue)
    {
        // Any non-zero stored integer reads as true; a missing key gives the default.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
