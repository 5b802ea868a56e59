/*
 * Loss popup: it draws both statistic lists through the base init and also shows the player's
 * available upgrade points when that label is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class LossPopup : BaseGameFinishPopup
{
    [SerializeField] 
    private UILabel availableUpgradePointsLabel;

    public void init(LevelData lvlModel, int availableUpgradePoints , List<InGameStatistic> playerInGameStatistics, List<InGameStatistic> aiInGameStatistics)
    {
        init(playerInGameStatistics, aiInGameStatistics);
        if (availableUpgradePointsLabel != null)
        {
            availableUpgradePointsLabel.text = availableUpgradePoints.ToString();
        }
    }
}
