/*
 * Win popup that animates the result. init stores the star count, gained points and starting
 * points; it must run before Start, which reads them. Start shows the starting points and runs
 * WinAnimCycle. The coroutine lights the stars one by one and then counts the points label up to
 * the new total. Every wait uses the WaitForRealSeconds helper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.modules.utils.TimeScale;

public class WinPopup : BaseGameFinishPopup
{
    public UILabel _upgradePointLabel;
    public UIToggle[] _starToogles;

    /// <summary>
    /// Delay 1 is the wait before the first star; delay 2 is the gap between stars. The
    /// upgrade-point delays work the same way.
    /// </summary>
    public float _starAnimDelay1;
    public float _starAnimDelay2;

    public float _upgradePointsAnimDelay1;
    public float _upgradePointsAnimDelay2;

    public UITweener _upgradePointsTweener;

    private int starCount;
    private int gotUpgradePoints;
    private int upgradePoints;

    public void init(LevelData lvlModel, int starCount, int gotUpgradePoints, int upgradePoints,
        List<InGameStatistic> playerInGameStatistics, List<InGameStatistic> aiInGameStatistics)
    {
        init(playerInGameStatistics, aiInGameStatistics);
        this.starCount = starCount;
        this.gotUpgradePoints = gotUpgradePoints;
        this.upgradePoints = upgradePoints;
    }

    protected override void Start()
    {
        base.Start();
        if (_upgradePointLabel != null)
        {
            // Shows the points held before this win; the coroutine later counts up from this
            // value.
            _upgradePointLabel.text = upgradePoints.ToString();
        }

        StartCoroutine(WinAnimCycle());
    }

    private IEnumerator WinAnimCycle()
    {
        yield return StartCoroutine(this.WaitForRealSeconds(_starAnimDelay1));

        {
            // With starCount 0 no star is lit and no gap is waited.
            for (int i = 0; i < starCount; i++)
            {
                // Stars beyond the toggle array, or null entries, are skipped, but the gap is
                // still waited.
                if (_starToogles != null && i < _starToogles.Length && _starToogles[i] != null)
                {
                    _starToogles[i].value = true;
                }

                // No gap after the last star.
                if ((i + 1) < starCount)
                {
                    yield return StartCoroutine(this.WaitForRealSeconds(_starAnimDelay2));
                }
            }
        }

        yield return StartCoroutine(this.WaitForRealSeconds(_upgradePointsAnimDelay1));

        {
            // Counts from the old total to the new one: 10 points plus 3 gained shows 11, 12, 13.
            // With 0 gained the label stays at 10.
            for (int i = upgradePoints + 1; i <= upgradePoints + gotUpgradePoints; i++)
            {
                if (_upgradePointLabel != null)
                {
                    _upgradePointLabel.text = i.ToString();
                }

                if (_upgradePointsTweener != null)
                {
                    // Restarting the tween replays the pulse for each new number.
                    _upgradePointsTweener.ResetToBeginning();
                    _upgradePointsTweener.PlayForward();
                }

                // No wait after the final number.
                if ((i + 1) <= (upgradePoints + gotUpgradePoints))
                {
                    yield return StartCoroutine(this.WaitForRealSeconds(_upgradePointsAnimDelay2));
                }
            }
        }
    }



}
