/*
 * Runs a one-time two-step lobby tutorial. A blackout fades in, then a hint points at the story
 * button; clicking it shows a second hint at a level button, and clicking that fades the blackout
 * out. Each step removes its own click handler when it fires, so the steps run once and in order.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils.SingletonComponentProvider;

public class LobbyHintController : MonoBehaviour 
{
    [SerializeField]
    private UITweener               blackoutAnim;

    [SerializeField]
    private GameObject              hint0;
    [SerializeField]
    private UIButton                storyModeButton;

    [SerializeField]
    private GameObject              hint1;
    [SerializeField]
    private UIButton                levelButton;

    private GameSettings            gameSettings;

    private EventDelegate           blackoutAnimOnCompleteDelegate;
    private EventDelegate           storyButtonOnClickDelegate;
    private EventDelegate           levelButtonOnClickDelegate;



    public void TryShowHint()
    {
        if (IsFirstPopupShow())
            RunHints();
    }
    /// <summary>
    /// Passes only if the hint was never shown and the level behind levelButton is unlocked and not
    /// completed; passing marks it shown, so later calls return false.
    /// </summary>
    private bool IsFirstPopupShow()
    {
        var modelPointer = levelButton.GetComponent<LvlModelPointer>();

        var lvlModelName = modelPointer.LvlModelName;

        var levelData = DataStorage.Instance.GetData<LevelData>(lvlModelName);

        var levelUserData = levelData.LevelUD;

        if (!gameSettings.IsLobbyHintShowed && !levelUserData.IsLocked && !levelUserData.IsCompleted)
        {
            gameSettings.IsLobbyHintShowed = true;
            return true;
        }
        return false;
    }



    private void Awake()
    {
        gameSettings = ComponentProvider.GetProviderComponent<GameSettings>();
    }
    
    void RunHints()
    {
        blackoutAnimOnCompleteDelegate = new EventDelegate(ShowHint0);
        blackoutAnim.AddOnFinished(blackoutAnimOnCompleteDelegate);
        blackoutAnim.PlayForward();
    }
    void ShowHint0()
    {
        hint0.gameObject.SetActive(true);

        storyButtonOnClickDelegate = new EventDelegate(HideHint0);
        storyModeButton.onClick.Add(storyButtonOnClickDelegate);
    }
    void HideHint0()
    {
        storyModeButton.onClick.Remove(storyButtonOnClickDelegate);
        hint0.gameObject.SetActive(false);
        ShowHint1();
    }
    void ShowHint1()
    {
        hint1.gameObject.SetActive(true);

        levelButtonOnClickDelegate = new EventDelegate(HideHint1);
        levelButton.onClick.Add(levelButtonOnClickDelegate);
    }
    void HideHint1()
    {
        levelButton.onClick.Remove(levelButtonOnClickDelegate);
        hint1.gameObject.SetActive(false);

        // The finished handler is removed before reversing, because NGUI also fires it when the
        // reverse play ends, which would start ShowHint0 again.
        blackoutAnim.RemoveOnFinished(blackoutAnimOnCompleteDelegate);
        blackoutAnim.PlayReverse();
    }

}
