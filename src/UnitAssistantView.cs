/*
 * View for an assistant unit. SetUnit must run before Start, because Start reads the assistant's
 * weapon and settings. The view listens to the assistant's control-mode and grab events and to its
 * range weapon's fire and warming events. It drives animator triggers, a warming sound, optional
 * pet rails and a sight marker from them. Rails are built only when the assistant has no sight
 * model. In free-movement mode the rails and sight are hidden, the health bar is shown, and facing
 * follows the look position.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Визуализация юнита ассистента
/// </summary>
public class UnitAssistantView : UnitView
{
    #region AnimatorParams

    /// <summary>
    /// Используется для задания анимационных 
    /// параметров анимационной машины состояний юнита
    /// </summary>
    protected static class AssistantAnimatorParams
    {
        /// <summary>
        /// Names of animator triggers, which must match the assistant's animator controller.
        /// </summary>
        public const string OnControlModeChanged = "onControlModeSwitchEvent";
        public const string OnRangeWeaponFire = "onRangeWeaponFireEvent";
    }

    #endregion

    #region ExportFields
    /// <summary>
    /// Name of the custom audio event played when warming reaches full.
    /// </summary>
    [SerializeField]
    [Header("Sounds")]
    private string warmingSound;

    [Header("sight")]
    [SerializeField]
    private Transform sightViewPrefab;

    [SerializeField]
    private Transform rangeWeaponRoot;

    [SerializeField]
    [Header("reils-warming")]
    private PetRailsLayout petRailPrefab;

    #endregion

    #region Fields

    /// <summary>
    /// Sight marker instance, which is shown only while the assistant is grabbed and the grab is
    /// not locked.
    /// </summary>
    private Transform sightView;

    /// <summary>
    /// Rails instance, which is null when the assistant has a sight model or no prefab is set.
    /// </summary>
    private PetRailsLayout petRail;

    private UnitAssistant unitAssistant;

    /// <summary>
    /// Whether warming was already full at the previous update, so the sound plays once on each
    /// crossing.
    /// </summary>
    private bool prevWarming;

    #endregion

    #region Properties

    public Transform RangeWeaponRoot
    {
        get { return rangeWeaponRoot; }
    }

    #endregion

    #region Public methods

    public override void SetUnit(Unit unit)
    {
        base.SetUnit(unit);
        // Any unit other than a UnitAssistant makes this cast throw.
        unitAssistant = (UnitAssistant) unit;
        unitAssistant.ControlModeChanged += onControlModeSwitchEvent;
        unitAssistant.Grabed += onGrabEvent;
    }

    #endregion

    #region ProtectedMethods

    protected override void Start()
    {
        base.Start();

        var rangeWeapon = unitAssistant.rangeWeapon;

        rangeWeapon.fireEventHandler += onRangeWeaponFireEvent;
        rangeWeapon.WarmingChanged += UpdateWarming;

        if (unitAssistant.sightModel == null && petRailPrefab != null)
        {
            petRail = Instantiate(petRailPrefab);
            // Kept at the scene root, so the rails do not follow or flip with the unit.
            petRail.transform.SetParent(null);
            petRail.transform.position = unitAssistant.Anchor;
            // The sign of the unit's x mirrors the rails. For example, radius 2 at x = -3 gives
            // scale (-2, 2, 1).
            petRail.transform.localScale = new Vector3(unitAssistant.Radius * Mathf.Sign(unitAssistant.transform.position.x), unitAssistant.Radius, 1f);
            // Draws the initial state. The 0 is not used, because the handler reads the weapon's
            // current warming.
            UpdateWarming(unitAssistant.rangeWeapon, 0f);
        }

        if (healthBar != null)
        {
            healthBar.gameObject.SetActive(unitAssistant.controlType == UnitAssistant.ControlType.freeMovement);
        }
        
        if (sightViewPrefab != null)
        {
            sightView = Instantiate(sightViewPrefab);
            sightView.transform.parent = rangeWeaponRoot;
            sightView.transform.localPosition = Vector3.zero;
            sightView.transform.localScale = Vector3.one;
            // Hidden until the first grab event shows it.
            sightView.gameObject.SetActive(false);
        }

    }

    private void OnEnable()
    {
        // On the first enable, before Start, the rails do not exist yet. Later enables restore
        // rails hidden by a mode switch or destruction.
        if (petRail != null)
        {
            petRail.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Вызывется при переключении режима управления
    /// </summary>
    /// <param name="assistant">Юнит, режим управлния которого переключился</param>
    private void onControlModeSwitchEvent(UnitAssistant assistant)
    {
        if (animator != null)
        {
            animator.SetTrigger(AssistantAnimatorParams.OnControlModeChanged);
        }

		// Entering free movement hides the rails and sight. Leaving it does not show them again
		// here.
		if (assistant.controlType == UnitAssistant.ControlType.freeMovement)
		{
			if (petRail != null)
			{
				petRail.gameObject.SetActive(false);
			}

			if (sightView != null)
			{
				sightView.gameObject.SetActive(false);
			}
		}

        if (healthBar != null)
        {
            // Reads the view's own assistant rather than the event argument.
            healthBar.gameObject.SetActive(unitAssistant.controlType == UnitAssistant.ControlType.freeMovement);
        }
    }

    private void onRangeWeaponFireEvent(System.Object sender, Weapon.FireEventArgs eArgs)
    {
        if (animator != null)
        {
            animator.SetTrigger(AssistantAnimatorParams.OnRangeWeaponFire);
        }  
    }

    protected override void UpdateScaleOnX()
    {
        if (unitAssistant.controlType == UnitAssistant.ControlType.freeMovement)
        {
            // Flips when the look point lies on the side opposite the current x scale. For
            // example, a look offset of -1 with scale 1 gives -1, so the scale becomes -1.
            if ((unitAssistant.lookPos - deforamationRoot.position).x * deforamationRoot.localScale.x < 0)
            {
                deforamationRoot.localScale = new Vector3(-deforamationRoot.localScale.x, deforamationRoot.localScale.y, deforamationRoot.localScale.z);
            }
        }
        else
        {
            base.UpdateScaleOnX();
        }
    }

    protected override void UpdateRotation()
    {
        // In free movement the base rotation is skipped entirely.
        if (unitAssistant.controlType != UnitAssistant.ControlType.freeMovement)
        {
            base.UpdateRotation();
        }
    }

    protected override void OnDestroyEvent(Unit sender)
    {
        base.OnDestroyEvent(sender);

        if (petRail != null)
        {
            petRail.gameObject.SetActive(false);
        }

        if (sightView != null)
        {
            sightView.gameObject.SetActive(false);
        }
    }

    private void onGrabEvent(UnitAssistant _unitAssistant, bool grab)
    {
        if (petRail != null)
        {
            petRail.UpdateGrab(grab);
        }

        if (sightView != null)
        {
            sightView.gameObject.SetActive(grab && !_unitAssistant.IsLockGrab);
        }

    }

    private void UpdateWarming(AssistantWeapon sender, float prevWarning)
    {
        // Triggers only on the rising edge to full warming. Staying at full does not replay the
        // sound.
        if (!prevWarming && sender.Warming >= 1f)
        {
            MasterAudio.FireCustomEvent(warmingSound, transform.position, true);
        }

        prevWarming = sender.Warming >= 1f;

        if (petRail != null)
        {
            petRail.UpdateWarming(sender.Warming);
        }
    }

    #endregion

}
