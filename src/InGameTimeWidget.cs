using UnityEngine;
using Assets.scripts.inGame.inGamePipeline;

/// <summary>
/// Battle timer: shows the player's (first) statistic's InGameTime as mm:ss in a UILabel on this
/// object or its children. The start scenario hands it the cycle controller.
/// </summary>
public class InGameTimeWidget : MonoBehaviour
{
    public UILabel _label;

    private IInGameCycleController inGameCycleController;

    public void init(IInGameCycleController inGameCycleController)
    {
        this.inGameCycleController = inGameCycleController;
    }

    private void Awake()
    {
        if (_label == null)
            _label = GetComponentInChildren<UILabel>();
    }

    private void Update()
    {
        if (inGameCycleController == null || _label == null || inGameCycleController.inGameStatistics.Count == 0)
            return;
        int seconds = (int)inGameCycleController.inGameStatistics[0].InGameTime;
        _label.text = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
