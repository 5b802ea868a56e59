/*
 * PvP finish popup: it draws both players' statistics through the base init and then shows which
 * side won.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PvPGameFinishPopup : BaseGameFinishPopup {
    public UIToggle _isRightPlayerWin;

    public void init(List<ControlPanel> winners, List<ControlPanel> losers,
        List<InGameStatistic> player1InGameStatistics, List<InGameStatistic> player2InGameStatistics)
    {
        init(player1InGameStatistics, player2InGameStatistics);

        // The toggle is on when any winner has groupId 1; winners with group ids {0} leave it off.
        _isRightPlayerWin.value = winners.Count(cp => cp.groupId == 1) > 0;
    }
}
