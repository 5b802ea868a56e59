/*
 * Runs a one-time tutorial chain over the upgrades popup. TryShowHint checks and sets a flag on
 * GameSettings, plays a blackout tween, and starts the chain when the tween finishes. Each step
 * either skips ahead when its goal is already met (points spent, skill slot 1 filled, skill slot 2
 * filled, assistant chosen) or shows its hint. It then subscribes to the matching view-model event
 * and hides the hint once the goal is met. The last hint is shown without a follow-up. Hint
 * objects and the blackout tween come from the inspector.
 */
using UnityEngine;
using UpgradesPopupNameSpace;

[RequireComponent (typeof(UpgradesPopup2))]
public class UpgradePopupHintController : MonoBehaviour
{
    [SerializeField]
    private UITweener blackoutAnim;

    [SerializeField]
    private GameObject hint1;

    [SerializeField]
    private GameObject hint2;

    [SerializeField]
    private GameObject hint3;

    [SerializeField]
    private GameObject hint4;

    [SerializeField]
    private GameObject hint5;

    /// <summary>
    /// Cached from the sibling UpgradesPopup2 by Init; they stay null until the blackout tween has
    /// finished.
    /// </summary>
    private UpgradePointViewModel upgradePoints;
    private SkillSlotViewModel skillSlot1;
    private SkillSlotViewModel skillSlot2;
    private AssistantSlotViewModel assistantSlot;

    private GameSettings gameSettings;

    private void Awake ()
    {
        // Fetched in Awake so the flag check in TryShowHint can use it right away.
        gameSettings = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<GameSettings>();
    }

    private void Init ()
    {
        // Init runs from ShowHint1, so the view models are read after the popup has built them;
        // SkillSlots must hold at least two entries.
        UpgradesPopup2 popup = GetComponent<UpgradesPopup2>();

        upgradePoints = popup.UpgradePoints;
        skillSlot1 = popup.SkillSlots[0];
        skillSlot2 = popup.SkillSlots[1];
        assistantSlot = popup.AssistantSlot;
    }

    /// <summary>
    /// Public entry point; only the first call that finds the flag unset starts the chain.
    /// </summary>
    public void TryShowHint()
    {
        if (IsFirstPopupShow())
        {
            RunHints();
        }
    }

    private bool IsFirstPopupShow()
    {
        if(!gameSettings.IsUpgradesPopupHintShowed)
        {
            // The flag is set before any hint appears, so leaving the popup mid-chain does not
            // bring the hints back.
            gameSettings.IsUpgradesPopupHintShowed = true;
            return true;
        }

        return false;
    }

    private void RunHints()
    {
        // The chain starts only after the blackout has finished playing forward.
        blackoutAnim.AddOnFinished(ShowHint1);
        blackoutAnim.PlayForward();
    }

    private void ShowHint1 ()
    {
        Init ();

        // Hint 1 appears only when there are points to spend and AdditionalUpgradesPoints is zero
        // or less. For example, Points 3 with a setting of 0 shows it, while Points 0 goes
        // straight to hint 2.
        if (upgradePoints.Points > 0 && AppConstants.LobbySettings.AdditionalUpgradesPoints <= 0)
        {
            hint1.gameObject.SetActive (true);
            upgradePoints.PointsChanged += OnPointsChanged;
        }
        else
        {
            ShowHint2 ();
        }
    }

    private void OnPointsChanged ()
    {
        // Stays subscribed while any points remain; spending only part of them keeps hint 1
        // visible.
        if( upgradePoints.Points <= 0 )
        {
            upgradePoints.PointsChanged -= OnPointsChanged;
            HideHint1 ();
        }
    }

    private void HideHint1 ()
    {
        hint1.gameObject.SetActive (false);
        ShowHint2 ();
    }

    private void ShowHint2 ()
    {
        // Each later step repeats the same pattern: skip when the slot is already filled, else
        // show the hint and wait for a selection.
        if (skillSlot1.SelectedSkill != null)
        {
            ShowHint3 ();
        }
        else
        {
            hint2.gameObject.SetActive (true);
            skillSlot1.SelectedElementChanged += OnSelectedSkill1Changed;
        }
    }

    private void OnSelectedSkill1Changed ()
    {
        if (skillSlot1.SelectedSkill != null)
        {
            // Unsubscribes before advancing, so later changes to this slot cannot re-run the step.
            skillSlot1.SelectedElementChanged -= OnSelectedSkill1Changed;
            HideHint2 ();
        }
    }

    private void HideHint2 ()
    {
        hint2.gameObject.SetActive (false);
        ShowHint3 ();
    }

    private void ShowHint3 ()
    {
        if (skillSlot2.SelectedSkill != null)
        {
            ShowHint4 ();
        }
        else
        {
            hint3.gameObject.SetActive (true);
            skillSlot2.SelectedElementChanged += OnSelectedSkill2Changed;
        }
    }

    private void OnSelectedSkill2Changed ()
    {
        if (skillSlot2.SelectedSkill != null)
        {

            skillSlot2.SelectedElementChanged -= OnSelectedSkill2Changed;
            HideHint3 ();
        }
    }

    private void HideHint3 ()
    {
        hint3.gameObject.SetActive (false);
        ShowHint4 ();
    }

    private void ShowHint4 ()
    {
        if (assistantSlot.SelectedAssistant != null)
        {
            ShowHint5 ();
        }
        else
        {
            hint4.gameObject.SetActive (true);
            assistantSlot.SelectedElementChanged += OnSelectedAssistantChanged;
        }
    }

    private void OnSelectedAssistantChanged ()
    {
        if (assistantSlot.SelectedAssistant != null)
        {
            assistantSlot.SelectedElementChanged -= OnSelectedAssistantChanged;
            HideHint4 ();
        }
    }

    private void HideHint4 ()
    {
        hint4.gameObject.SetActive (false);
        ShowHint5 ();
    }

    private void ShowHint5 ()
    {
        // Final step; nothing in this class hides hint 5.
        hint5.gameObject.SetActive (true);
    }
}
