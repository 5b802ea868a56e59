/*
 * Picks the UI language once at Start: the configured SystemLanguage, or the device language when
 * UseSystemLanguage is set, is matched by its enum name against Localization.knownLanguages.
 * MasterAudio gets the requested language whatever the match. When there is no match, English is
 * used if it is listed, otherwise the first known language.
 */
using UnityEngine;
using System.Linq;
using System;

namespace Assets.scripts.ZenviTia.Controllers
{
    public class LocalizationSelector : MonoBehaviour
    {

        void Start()
        {
            SystemLanguage language = AppConstants.LocalizationSettings.Language;
            if (AppConstants.LocalizationSettings.UseSystemLanguage)
                language = Application.systemLanguage;

            // Enum.GetName turns the value into its member name, so SystemLanguage.German is
            // looked up as "German".
            var languageName = Localization.knownLanguages.FirstOrDefault(x => x == Enum.GetName(language.GetType(), language));
            DarkTonic.MasterAudio.MasterAudio.DynamicLanguage = language;
            if (languageName != null)
            {
                Localization.language = languageName;
                return;
            }

            var defaultLangName = Enum.GetName(language.GetType(), SystemLanguage.English);
            // With no match and no "English" entry this takes the first known language; an empty
            // list gives null.
            languageName = null == languageName && Localization.knownLanguages.Contains(defaultLangName) ? defaultLangName : Localization.knownLanguages.FirstOrDefault();

            // Null means no known languages at all, so Localization.language keeps its current
            // value.
            if (null != languageName)
                Localization.language = languageName;
        }

    }
}
