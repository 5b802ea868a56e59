/*
 * Writes game statistics into labels. The list overload sums destroyed enemy and friend units over
 * all entries and shows the game length from the first entry. The single-entry overload writes
 * only the two counts and leaves the duration label untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

public class InGameStatisticWidget : MonoBehaviour
{
    public UILabel _destroyedUnitsLabel;
    public List<UILabel> _lostUnitsLabel;
    public UILabel _durationLabel;

    public void DrawStatistic(IEnumerable<InGameStatistic> statistics)
    {
        if (_destroyedUnitsLabel != null)
        {
            // An empty sequence sums to 0, so the label shows "0".
            _destroyedUnitsLabel.text = statistics.Select(stat => stat.destroyedEnemyUnits).Sum().ToString();
        }

        if (_lostUnitsLabel != null)
        {
            string lost = statistics.Select(stat => stat.destroyedFriendUnits).Sum().ToString();
            // Every lost-units label gets the same total.
            _lostUnitsLabel.ForEach(label => label.text = lost);            
        }

        if (_durationLabel != null)
        {
            // Duration comes from the first entry only; an empty sequence leaves the label
            // unchanged.
            var stat = statistics.FirstOrDefault();
            if (stat != null)
            {
                var ts = TimeSpan.FromSeconds(stat.InGameTime);
                // 3725 seconds gives "01:02:05"; TimeSpan.Hours stops at 23, so 90000 seconds
                // shows "01:00:00".
                _durationLabel.text = String.Format("{0,2:D2}:{1,2:D2}:{2,2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            }
        }
    }

    public void DrawStatistic(InGameStatistic statistic)
    {
        if (_destroyedUnitsLabel != null)
        {
            _destroyedUnitsLabel.text = statistic.destroyedEnemyUnits.ToString();
        }

        if (_lostUnitsLabel != null)
        {
            string lost = statistic.destroyedFriendUnits.ToString();
            _lostUnitsLabel.ForEach(label => label.text = lost);
        }
    }

}
