/*
 * Read-only game settings: game name, popup subdirectory, first level name and a string-to-string
 * scene map.
 */
using System.Collections.Generic;

public interface IGameSettingsModel {
    string gameName   {get;}
    string popupSubDir{get;}
    string firstLvlName {get;}
    Dictionary<string, string> scenes {get;}
}
