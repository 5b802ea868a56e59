using UnityEngine;

public class LobbyController : MonoBehaviour
{
    public Animator         _titleAnimator;
    public UITweener[]      _lobbyRowTweeners;

    public UITweener        _lvlSelectorTweener;

    public float    _startShowTitleDelay;
    public float    _startShowFirstRowDelay;

    public float    _publicShowRowDelay;
    public float    _publicHideRowDelay;
    public float    _prevLvlSelectorHideRowDelay;
    public float    _afterLvlSelectorShowRowDelay;

    public float    _showLvlSelectorDelay;
    public float    _hideLvlSelectorDelay;

    private int     currentRowIndex         = -1;

    private void Start()
    {
        AnalyticsWrapper.FireEvent("LobbyEnter");
        Invoke("showTitle", _startShowTitleDelay);
        Invoke("showFirstRow", _startShowFirstRowDelay);
    }

    private void showTitle()
    {
        _titleAnimator.SetTrigger("show");
    }

    private void showFirstRow()
    {
        currentRowIndex = 0;
        _lobbyRowTweeners[0].PlayForward();
    }

    private void switchLobbyRow(int rowIndex)
    {
        if (currentRowIndex == rowIndex)
        {
            return;
        }

        if (currentRowIndex < 0)
        {
            return;
        }

        if (rowIndex < 0)
        {
            return;
        }

        _lobbyRowTweeners[currentRowIndex].delay = _publicHideRowDelay;
        _lobbyRowTweeners[currentRowIndex].PlayReverse();

        currentRowIndex = rowIndex;
        _lobbyRowTweeners[currentRowIndex].delay = _publicShowRowDelay;
        _lobbyRowTweeners[currentRowIndex].PlayForward();
    }

    private void showLvlSelector()
    {
        if (currentRowIndex >= 0)
        {
            _lobbyRowTweeners[currentRowIndex].delay = _prevLvlSelectorHideRowDelay;
            _lobbyRowTweeners[currentRowIndex].PlayReverse();
            currentRowIndex = -1;
        }

        _lvlSelectorTweener.delay = _showLvlSelectorDelay;
        _lvlSelectorTweener.PlayForward();
        _titleAnimator.SetTrigger("hidePrevLvlSelector");
    }

    private void hideLvlSelector(int rowIndex)
    {
        _lvlSelectorTweener.delay = _hideLvlSelectorDelay;
        _lvlSelectorTweener.PlayReverse();

        if (rowIndex >= 0)
        {
            currentRowIndex = rowIndex;
            _lobbyRowTweeners[currentRowIndex].delay = _afterLvlSelectorShowRowDelay;
            _lobbyRowTweeners[currentRowIndex].PlayForward();
        }

        _titleAnimator.SetTrigger("showAfterLvlSelector");
    }
    
    private bool isFirstAppRun()
    {
        return false;
    }

    private void runFirstLvl()
    {

    }

    public void onStoryBtn()
    {
        if (isFirstAppRun())
        {
            runFirstLvl();
        }
        else
        {
            showLvlSelector();
        }
    }

    public void onVersusBtn()
    {
        switchLobbyRow(1);
    }

    public void onVsBotBtn()
    {
        switchLobbyRow(2);
    }

    public void onBackBtn()
    {
        if (currentRowIndex < 0)
        {
            hideLvlSelector(0);
        }
        else if (currentRowIndex == 0)
        {
#if UNITY_WP8 || UNITY_WP_8_1
            App.Quit();
#elif UNITY_WINRT || UNITY_METRO
            WinRT_Specific.QuitApp();
#else
            Application.Quit();
#endif
        }
        else
        {
            switchLobbyRow(currentRowIndex - 1);
        }
    }
}
