/*
 * Quick-game loss popup; init just passes both statistic lists to the base init.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickGameLossPopup : BaseGameFinishPopup
{

	public void init(List<InGameStatistic> playerInGameStatistics, List<InGameStatistic> aiInGameStatistics)
	{
		base.init(playerInGameStatistics, aiInGameStatistics);
	}
}
