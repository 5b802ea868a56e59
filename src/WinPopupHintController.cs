/*
 * Shows a one-time hint on the first win popup. Start asks GameSettings whether the hint was
 * already shown and marks it shown. It then waits delay seconds, plays the blackout tween and
 * turns on hint1 when the tween finishes.
 */
using System.Collections;
using UnityEngine;
using Assets.modules.utils.TimeScale;
using Utils.SingletonComponentProvider;

[RequireComponent(typeof(WinPopup))]
public class WinPopupHintController : MonoBehaviour
{
    [SerializeField]
    private float delay = 5;

    [SerializeField]
    private UITweener blackoutAnim;
    [SerializeField]
    private GameObject hint1;

    private GameSettings gameSettings;

    void Awake()
    {
        gameSettings = ComponentProvider.GetProviderComponent<GameSettings>();
    }

    void Start()
    {
        if (IsFirstPopupShow())
        {
            StartCoroutine(RunHints());
        }
    }

    /// <summary>
    /// Has a side effect: the first call sets IsWinPopupHintShowed, so any later check returns
    /// false.
    /// </summary>
    private bool IsFirstPopupShow()
    {
        if (!gameSettings.IsWinPopupHintShowed)
        {
            gameSettings.IsWinPopupHintShowed = true;
            return true;
        }
        else
            return false;
    }

    private IEnumerator RunHints()
    {
        yield return StartCoroutine(this.WaitForRealSeconds(delay));
        // The callback is added before PlayForward so it is in place when the tween finishes.
        blackoutAnim.AddOnFinished(ShowHint1);
        blackoutAnim.PlayForward();
    }

    private void ShowHint1()
    {
        hint1.gameObject.SetActive(true);
    }
}
