using System;
using System.Collections.Generic;
using System.Linq;
using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;
using Assets.scripts.inGame.units.UnitSets;

/// <summary>
/// Base of every skill. A use goes: activation (OnActivate, which answers with OnSuccessActivated and
/// makes the skill active, waiting for its target), then Use on a target point: UsingStartedEvent,
/// OnUse, and the subclass ends it with OnSuccessUsed or OnFailedUsed.
/// </summary>
public class Skill : MonoBehaviour, IModelView
{
    #region fields
    [Inject]
    protected IUnitSet unitSet;

    [Inject(InGameCompositonContext.ContextVar.myGroupBit)]
    protected int myGroupBit;

    [Inject(InGameConstants.UnitFieldMarker.unvisibleField)]
    protected Transform unvisibleField;

    float _power = 1f;
    bool isPowerApplied;
    #endregion fields

    #region api
    public event Action<Skill> UsingStartedEvent;

    public virtual IModel model
    {
        get { return skillModel; }
        set { skillModel = (SkillModel)value; }
    }

    public SkillModel skillModel { get; private set; }

    /// <summary>
    /// Set by the slot before Start; every change re-derives the power-dependent values.
    /// </summary>
    public float power
    {
        get { return _power; }
        set
        {
            float prevPower = _power;
            _power = value;
            isPowerApplied = true;
            onChangePower(prevPower);
        }
    }

    public bool isReady { get; protected set; }

    /// <summary>
    /// True from the activation until the use ends.
    /// </summary>
    public bool isActive { get; private set; }

    /// <summary>
    /// The point of the last use.
    /// </summary>
    public Vector3 targetPoint { get; private set; }

    /// <summary>
    /// Whether a player has to point at a target after pressing the slot; skills without one are
    /// used at once.
    /// </summary>
    public virtual bool needsTarget { get { return false; } }

    public virtual float readyProgress
    {
        get { return isReady ? 1f : 0f; }
    }

    public virtual void ResetCooldown()
    {
        isActive = false;
        isReady = true;
    }

    /// <summary>
    /// Makes a ready skill active (waiting for its target).
    /// </summary>
    public bool Activate()
    {
        if (!isReady)
            return false;
        if (!isActive)
            OnActivate();
        return isActive;
    }

    /// <summary>
    /// Uses a ready skill on the target point; false when it is not ready or does not activate.
    /// </summary>
    public bool Use(Vector3 target)
    {
        if (!Activate())
            return false;

        targetPoint = target;
        if (UsingStartedEvent != null)
            UsingStartedEvent(this);
        OnUse();
        return true;
    }
    #endregion api

    #region implementation
    protected virtual void Start()
    {
        // A skill outside a slot keeps the default power, applied once so the derived values exist.
        if (!isPowerApplied)
            power = _power;
    }

    protected virtual void onChangePower(float prevPower)
    {
    }

    protected virtual void OnActivate()
    {
        OnSuccessActivated();
    }

    protected void OnSuccessActivated()
    {
        isActive = true;
    }

    /// <summary>
    /// A skill with no effect of its own succeeds at once.
    /// </summary>
    protected virtual void OnUse()
    {
        OnSuccessUsed();
    }

    protected virtual void OnFailedUsed()
    {
        isActive = false;
    }

    protected virtual void OnSuccessUsed()
    {
        isActive = false;
    }

    /// <summary>
    /// Living units of this skill's side (friends) or of the other sides; units in the hidden field
    /// (a pet parked on its arc) are out of reach.
    /// </summary>
    protected IEnumerable<Unit> unitsOfSide(bool friends)
    {
        return unitSet.units
            .Where(u => u != null && !u.IsDead && ((u.groupId & myGroupBit) != 0) == friends && u.transform.parent != unvisibleField);
    }

    /// <summary>
    /// unitsOfSide within radius of the point, nearest first.
    /// </summary>
    protected List<Unit> unitsNear(Vector3 point, float radius, bool friends)
    {
        return unitsOfSide(friends)
            .Select(u => new { unit = u, dist = Vector2.Distance(u.transform.position, point) })
            .Where(p => p.dist <= radius)
            .OrderBy(p => p.dist)
            .Select(p => p.unit)
            .ToList();
    }
    #endregion implementation
}
