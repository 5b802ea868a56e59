using UnityEngine;

/// <summary>
/// Build-wide switches of the lobby and the localization.
/// </summary>
public static class AppConstants
{
    public static class LobbySettings
    {
        /// <summary>
        /// True disables the non-story level buttons.
        /// </summary>
        public static bool AllowRunOnlyStoryLevels = false;
        public static bool AllowRunLockedLevels = false;
        /// <summary>
        /// Story levels after this one are refused; empty allows every level.
        /// </summary>
        public static string LastAvailabelStoryLevel = "";
        public static int AdditionalUpgradesPoints = 0;
        public static bool AllowTakeLockedItems = false;
    }

    public static class LocalizationSettings
    {
        public static SystemLanguage Language = SystemLanguage.English;
        public static bool UseSystemLanguage = true;
    }
}
