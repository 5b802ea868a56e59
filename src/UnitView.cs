/*
 * Presents a Unit on screen. SetUnit parents the view under the unit and subscribes to its health,
 * destroy, fire, buff and enrage events, which drive Animator parameters, a health bar and buff
 * placement. Each frame the deformation root is mirrored and tilted toward the unit's last aim.
 * Firing stores a hit performance; the kick, raised by the fire animation or at once without an
 * Animator, hands it to the target's view, which plays damage and spawns a pooled hit effect. With
 * an Animator, destruction waits for the destroy animation, which resets the Animator before the
 * unit applies its destroy.
 */
using System;
using System.Collections;
using System.Linq;
using Lean;
using MVVMUtils;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public class UnitView : MonoBehaviour, IView
{
    /// <summary>
    /// A trigger with a priority; on an Animator that declares the 'priority' int it fires only
    /// when it beats the current value, and when IsRandom is set it first sets the 'random' float.
    /// </summary>
    public class PriorityAnimTransaction
    {
        public const string PriorityIntParamName = "priority";
        public const string RandomFloatParamName = "random";

        public PriorityAnimTransaction(string trigger, int priority, bool isRandom)
        {
            Trigger = trigger;
            Priority = priority;
            IsRandom = isRandom;
        }

        public string Trigger { get; private set; }

        public int Priority { get; private set; }

        public bool IsRandom { get; private set; }
    }

    protected static class UnitAnimatorParams
    {
        public const string OnFire = "onFire";
        public const string HealthState = "health";
        public const string OnDestroy = "onDestroy";
        public const string SimpleUnitEnrage = "enrage";
    }

    [Header("Health")]
    public UnitHealthBar healthBarPrefab;
    public Transform healthBarPosition;

    [Header("Root")]
    public Transform deforamationRoot;

    [Header("Hit")]
    public HitOnUnitView hitOnUnitViewPrefab;
    public float hitOnUnitViewDistance;

    protected Animator animator;
    protected Unit unit;

    protected float lastHitOnTargetPerfomance;

    [SerializeField] [Header("Buffs")]
    private Vector3 buffsOffset = new Vector3(0.9f, 0, 0);

    protected UnitHealthBar healthBar;

    private bool animatorPriorityEnabled;

    /// <summary>
    /// Damage uses priority 5 and sets a new random value before its trigger.
    /// </summary>
    private static PriorityAnimTransaction OnDamageTransaction = 
        new PriorityAnimTransaction("onDamage", 5, true);

    public virtual IModelView _modelView
    {
        get
        {
            return unit;
        }
        set
        {
            SetUnit((Unit)value);
        }
    }
    
    public virtual void SetUnit(Unit unit)
    {
        this.unit = unit;

        // The view follows the unit by being its child at zero offset.
        transform.parent = unit.transform;
        transform.localPosition = Vector3.zero;

        unit.HealthChanged += OnHealthChangeEvent;
        unit.Destroyed += OnDestroyEvent;
        unit.weapon.fireEventHandler += OnFireEvent;
        unit.BuffAdded += OnBuffAdded;
        this.unit.BuffRemoved += OnBuffRemoved;

        this.unit.EnrageChanged += OnEnrageChanged;

        // Applied again in Start, since the Animator is fetched in Awake and may still be null if
        // SetUnit runs first.
        OnEnrageChanged(unit);
    }

    public void OnKickMe(UnitView unitAgressorView, float hitPerfomance)
    {
        PlayAnim(OnDamageTransaction);

        if (unitAgressorView != null && hitOnUnitViewPrefab != null)
        {
            var hitOnUnitView = LeanPool.Spawn(hitOnUnitViewPrefab);
            // The effect sits hitOnUnitViewDistance along the line from the victim toward the
            // aggressor; with distance 0.5 and the aggressor straight to the right, it lands 0.5
            // to the right.
            hitOnUnitView.transform.position = transform.position +
                (unitAgressorView.transform.position - transform.position).normalized*hitOnUnitViewDistance;

            // A signed angle (-180..180), so an aggressor below the victim turns the effect
            // downward, toward it.
            var angle = Vector2.SignedAngle(
                Vector2.right,
                unitAgressorView.transform.position - transform.position
            );
                
            hitOnUnitView.transform.rotation = Quaternion.Euler(0, 0, angle);
                
            hitOnUnitView.show(hitPerfomance);
        }
    }

    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();

        // Priority mode is on only when the Animator declares a parameter named 'priority';
        // otherwise PlayAnim fires every trigger.
        animatorPriorityEnabled = animator != null && 
                                  (animator.parameters.FirstOrDefault(par => string.Equals(PriorityAnimTransaction.PriorityIntParamName, par.name)) != null);
    }

    protected virtual void Start()
    {
        // A unit set after Start gets no health bar, since the bar is created only here.
        if (unit == null)
        {
            return;
        }

        if (healthBarPrefab != null && healthBarPosition != null)
        {
            healthBar = Object.Instantiate(healthBarPrefab);
            // The bar is parented to the unit, not to this view, so the root's flips and tilts do
            // not move it.
            healthBar.transform.parent = transform.parent;
            healthBar.transform.position = healthBarPosition.position;

            healthBar.setStartHealth(unit.startHealth);
            healthBar.unitHealth = unit.health; // a unit hurt before this Start (a lesson's weakened units)
        }

        OnEnrageChanged(unit);
    }

    protected virtual void Update()
    {
        if (unit == null)
        {
            return;
        }

        if (unit == null || unit.health <= 0)
        {
            return;
        }

        UpdateScaleOnX();

        UpdateRotation();
    }

    protected virtual void UpdateScaleOnX()
    {
        if (deforamationRoot == null)
        {
            return;
        }

        if (unit.lastAim == null || unit.lastAim.gameObject == null)
        {
            return;
        }

        // The product is negative when the aim lies opposite the way the root faces; with scale.x
        // 1 and the aim at dx = -3 it is -3, so x is mirrored to -1.
        if ((unit.lastAim.transform.position - deforamationRoot.position).x*
            deforamationRoot.localScale.x < 0)
        {
            deforamationRoot.localScale = new Vector3(
                -deforamationRoot.localScale.x,
                deforamationRoot.localScale.y,
                deforamationRoot.localScale.z
            );
        }
    }

    protected virtual void UpdateRotation()
    {
        if (deforamationRoot == null)
        {
            return;
        }

        if (unit.lastAim == null || unit.lastAim.gameObject == null)
        {
            return;
        }

        var dir = unit.lastAim.transform.position - deforamationRoot.position;
        var currScaleX = deforamationRoot.localScale.x;

        // The tilt is 30% of the angle between the facing axis and the aim, so an aim 90 degrees
        // off gives a 27 degree tilt.
        float angle = Vector3.Angle(new Vector3(currScaleX, 0, 0), dir)*0.3f;

        // Vector3.Angle is unsigned, so the sign comes from whether the aim is above or below,
        // taken relative to the facing given by the scale's sign.
        if (dir.y*currScaleX < 0)
        {
            angle *= -1;
        }

        deforamationRoot.localRotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
    }

    protected virtual void OnHealthChangeEvent(Unit sender, int prevHealth)
    {
        // Only a drop counts as damage; healing still updates the bar and health state.
        if (sender.health < prevHealth)
        {
            OnDamage();
        }

        UpdateHealthBar(sender.health, sender.startHealth);
        UpdateHealthState(prevHealth, sender.health, sender.startHealth);
    }

    protected virtual void OnDamage()
    {

    }

    protected virtual void OnFireEvent(System.Object sender, Weapon.FireEventArgs eArgs)
    {
        if (animator != null)
        {
            animator.SetTrigger(UnitAnimatorParams.OnFire);
        }

        if (unit != null && unit.weapon != null && eArgs.targetUnit != null)
        {
            lastHitOnTargetPerfomance = unit.weapon.calcWeaponPerfomance(eArgs.targetUnit);
        }
        else
        {
            // -1 marks a shot with no weapon or target unit, and onKick passes it on unchanged.
            lastHitOnTargetPerfomance = -1;
        }

        // Without an Animator no fire animation carries the kick event, so the kick lands at once.
        if (animator == null) onKick();
    }

    protected virtual void OnDestroyEvent(Unit sender)
    {
        // With an Animator the view is unparented and ApplayDestroy is deferred until the destroy
        // animation calls onDestroy_fromAnim.
        unit.DestroyAwaiting = true;

        if (animator != null)
        {
            transform.parent = null;
            animator.SetTrigger(UnitAnimatorParams.OnDestroy);
        }
        else
        {
            unit.ApplayDestroy();
        }
    }

    IEnumerator DestroySelfWithAnimator()
    {
        transform.position = new Vector3(999, 0, 0); // do it immediatelly

        // Each named layer is sent to its 'reset' state, so the view starts clean when it is
        // spawned again.
        animator.Play("reset");
        animator.Play("reset", animator.GetLayerIndex("main"));
        animator.Play("reset", animator.GetLayerIndex("healthState"));
        animator.Play("reset", animator.GetLayerIndex("damage"));
        animator.Play("reset", animator.GetLayerIndex("inRage"));

        // Three frames pass before the view is re-parented and the unit destroyed, giving the
        // Animator time to apply the reset states.
        yield return null;
        yield return null;
        yield return null;

        transform.parent = unit.transform; // reset parent and position for spawning
        transform.localPosition = Vector3.zero;

        unit.ApplayDestroy();
    }

    public void onDestroy_fromAnim()
    {
        // invoke from UnitView animation
        StartCoroutine(DestroySelfWithAnimator());
    }

    private void OnEnrageChanged(Unit sender)
    {
        if (animator != null)
        {
            animator.SetBool(UnitAnimatorParams.SimpleUnitEnrage, sender.IsEnrage);
        }
    }

    protected virtual void OnBuffAdded(Unit sender, Buff buff)
    {
        UpdateBuffs();
    }

    protected virtual void OnBuffRemoved(Unit sender, Buff buff)
    {
        UpdateBuffs();
    }

    private void UpdateBuffs()
    {
        var num = unit.Buffs.Count;

        // Buffs are centred on the view: three buffs with the default 0.9 offset sit at x = -0.9,
        // 0 and 0.9, and with none the loop does nothing.
        var offset = Vector3.zero - (num - 1)*buffsOffset*0.5f;

        foreach (var buff in unit.Buffs)
        {
            buff.transform.localPosition = offset;
            offset += buffsOffset;
        }
    }

    private void UpdateHealthState(int pHealth, int cHealth, int startHealth)
    {
        if (animator != null)
        {
            // Health is passed as a fraction of start health, so 30 of 120 gives 0.25.
            animator.SetFloat(UnitAnimatorParams.HealthState, (float)cHealth/startHealth);
        }
    }

    private void UpdateHealthBar(int health, int startHealth)
    {
        if (healthBar != null)
        {
            healthBar.unitHealth = health;
        }
    }

    public void onKick()
    {
        // invoke from UnitView animation
        if (unit == null || unit.weapon.lastTarget == null)
        {
            return;
        }

        // The target's view is looked up among its children on every kick, so a target with no
        // UnitView gets no hit effect.
        UnitView targetUnitView = unit.weapon.lastTarget.gameObject.GetComponentInChildren<UnitView>();

        if (targetUnitView != null)
        {
            targetUnitView.OnKickMe(this, lastHitOnTargetPerfomance);
        }
    }

    protected bool PlayAnim(PriorityAnimTransaction transaction)
    {
        if (animator == null)
        {
            return false;
        }

        if (animatorPriorityEnabled)
        {
            // Equal priority does not interrupt: a second damage (5) is dropped while the int is
            // still 5.
            if (transaction.Priority > animator.GetInteger(PriorityAnimTransaction.PriorityIntParamName))
            {
                if (transaction.IsRandom)
                {
                    animator.SetFloat(PriorityAnimTransaction.RandomFloatParamName, UnityEngine.Random.value);
                }

                animator.SetTrigger(transaction.Trigger);
                animator.SetInteger(PriorityAnimTransaction.PriorityIntParamName, transaction.Priority);

                return true;
            }

            return false;
        }

        animator.SetTrigger(transaction.Trigger);

        return true;
    }
    
}
