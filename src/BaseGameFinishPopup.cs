/*
 * Base for end-of-game popups. init stores the two players' statistic lists and draws each one on
 * its widget when a widget is assigned. The lobby and restart buttons each raise a flag and then
 * close the popup. The flags are read-only from outside and stay false unless their button was
 * pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseGameFinishPopup : BaseNGUIPopup
{
    public InGameStatisticWidget _player1StatisticWidget;
    public InGameStatisticWidget _player2StatisticWidget;

    public bool IsRestartGameRequest { get; private set; }
    public bool IsGoToLobbyRequest { get; private set; }

    protected List<InGameStatistic> player1InGameStatistics;
    protected List<InGameStatistic> player2InGameStatistics;
    

    public void init(List<InGameStatistic> player1InGameStatistics, List<InGameStatistic> player2InGameStatistics)
    {
        this.player1InGameStatistics = player1InGameStatistics;
        this.player2InGameStatistics = player2InGameStatistics;

        // Either widget may be left unassigned; that player's statistics are then kept but not
        // drawn.
        if (_player1StatisticWidget != null)
        {
            _player1StatisticWidget.DrawStatistic(player1InGameStatistics);
        }

        if (_player2StatisticWidget != null)
        {
            _player2StatisticWidget.DrawStatistic(player2InGameStatistics);
        }
    }

    public void onGoToLobbyBtn()
    {
        // The flag is set before onCloseButton runs, so it is already true during closing.
        IsGoToLobbyRequest = true;
        onCloseButton();
    }

    public void onRestartGameBtn()
    {
        IsRestartGameRequest = true;
        onCloseButton();
    }
}
