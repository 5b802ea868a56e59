using System.Collections.Generic;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Result of a won story level handed through LobbyToInGamePasser to the next scene, where
    /// FinishPopupController shows it.
    /// </summary>
    public class FinishScenearioContext
    {
        public List<InGameStatistic> AiStatistics { get; set; }
        public List<InGameStatistic> PlayerStatistaics { get; set; }
        public int AvailableUpgradePoints { get; set; }
        public int GotStars { get; set; }
        public int GotUpgradePoints { get; set; }
        public bool IsPlayerWin { get; set; }
        public LevelData lvlModel { get; set; }
    }
}
