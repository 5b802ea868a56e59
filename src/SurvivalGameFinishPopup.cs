/*
 * Survival finish popup: it draws statistics through the base init and shows the best and current
 * survival times as hh:mm:ss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SurvivalGameFinishPopup : BaseGameFinishPopup
{
    public UILabel _bestTimeLabel;
    public UILabel _currentTimeLabel;

    public void init(float bestTime, float currentTime,
        List<InGameStatistic> playerInGameStatistics, List<InGameStatistic> aiInGameStatistics)
    {
        init(playerInGameStatistics, aiInGameStatistics);

        if (_bestTimeLabel != null)
        {
            var ts1 = TimeSpan.FromSeconds(bestTime);

            // Fractions are dropped: 75.9 seconds shows "00:01:15".
            _bestTimeLabel.text = String.Format("{0,2:D2}:{1,2:D2}:{2,2:D2}", ts1.Hours, ts1.Minutes, ts1.Seconds);
        }

        if (_currentTimeLabel != null)
        {
            var ts1 = TimeSpan.FromSeconds(currentTime);
            _currentTimeLabel.text = String.Format("{0,2:D2}:{1,2:D2}:{2,2:D2}", ts1.Hours, ts1.Minutes, ts1.Seconds);
        }
    }

}
