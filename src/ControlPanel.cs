using System;
using System.Collections.Generic;
using System.Linq;
using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// One side of a battle: its base, resources, unit creators, skill slots, assistant and extra units.
/// ControlPanelFactory builds it; run() and stop() switch it on and off (run may come again after a
/// stop, e.g. on resume).
/// </summary>
public class ControlPanel : MonoBehaviour, IModelView
{
    #region fields
    [Inject]
    protected IModelViewFactoryController<Unit> assistantUnitFactory;

    [Inject]
    IModelViewFactoryController<Buff> buffFactory;

    [Inject(InGameConstants.UnitFieldMarker.visibleField)]
    Transform visibleForUnitsField;

    protected ControlPanelModel controlPanelModel;

    BaseUnit _myBase;
    List<UnitCreator> _unitCreators = new List<UnitCreator>();
    readonly List<Unit> createdUnits = new List<Unit>();

    bool isLockAssistantSetTarget;
    bool isLockAssistantSwitchControlType;
    bool isLockAssistantGrab;

    bool wasRun;
    float battleTime;
    bool isGameDurationLimitReached;
    bool isAssistantRespawning;
    float assistantRespawnTime;
    int enrageDone;
    #endregion fields

    #region api
    public event Action<bool> UIVisibleChanged;

    public virtual IModel model
    {
        get { return controlPanelModel; }
        set { controlPanelModel = (ControlPanelModel)value; }
    }

    public int groupId { get { return controlPanelModel.groupId; } }

    public bool isRunning { get; private set; }

    /// <summary>
    /// Setting the base gives it the model's power and starts watching its health for enrage.
    /// </summary>
    public BaseUnit myBase
    {
        get { return _myBase; }
        set
        {
            if (_myBase != null)
                _myBase.HealthChanged -= onBaseHealthChanged;
            _myBase = value;
            if (_myBase != null)
            {
                _myBase.power = controlPanelModel.baseUnitPower;
                _myBase.HealthChanged += onBaseHealthChanged;
            }
        }
    }

    public ResourceFactory rFactory { get; set; }

    public List<UnitCreator> unitCreators
    {
        get { return _unitCreators; }
        set
        {
            _unitCreators.ForEach(c => c.createUnitEventHandler -= onUnitCreated);
            _unitCreators = value;
            _unitCreators.ForEach(c => c.createUnitEventHandler += onUnitCreated);
        }
    }

    public List<SkillSlot> skillSlots { get; set; }
    public List<SkillSlot> ultraSkillSlots { get; set; }
    public List<Unit> AdditionalUnits { get; set; }

    public AimFinder aimFinder { get; private set; }

    public IPlayerLevelLayout playerLvlLayout { get; private set; }

    /// <summary>
    /// The living assistant, null while it waits for its respawn.
    /// </summary>
    public UnitAssistant assistant { get; private set; }

    /// <summary>
    /// Living units of this side: base, assistant, units made by its creators and additional units.
    /// </summary>
    public IEnumerable<Unit> myUnits
    {
        get
        {
            var units = new List<Unit>();
            units.Add(myBase);
            units.Add(assistant);
            units.AddRange(createdUnits);
            if (AdditionalUnits != null)
                units.AddRange(AdditionalUnits);
            return units.Where(u => u != null && !u.IsDead);
        }
    }

    public bool IsLockAssistantSetTarget
    {
        get { return isLockAssistantSetTarget; }
        set
        {
            isLockAssistantSetTarget = value;
            if (assistant != null)
                assistant.IsLockSetTarget = value;
        }
    }

    public bool IsLockAssistantSwitchControlType
    {
        get { return isLockAssistantSwitchControlType; }
        set
        {
            isLockAssistantSwitchControlType = value;
            if (assistant != null)
                assistant.IsLockSwitchControlType = value;
        }
    }

    public bool IsLockAssistantGrab
    {
        get { return isLockAssistantGrab; }
        set
        {
            isLockAssistantGrab = value;
            if (assistant != null)
                assistant.IsLockGrab = value;
        }
    }

    public void SetAimFinder(AimFinder aimFinder)
    {
        this.aimFinder = aimFinder;
    }

    public void setPlayerLvlLayout(IPlayerLevelLayout layout)
    {
        playerLvlLayout = layout;
    }

    public virtual void run()
    {
        if (isRunning)
            return;
        isRunning = true;

        rFactory.Run();
        unitCreators.ForEach(c => c.running = true);
        if (!wasRun)
        {
            wasRun = true;
            spawnAssistant();
        }
        if (UIVisibleChanged != null)
            UIVisibleChanged(true);
    }

    public virtual void stop()
    {
        if (!isRunning)
            return;
        isRunning = false;

        rFactory.Stop();
        unitCreators.ForEach(c => c.running = false);
        if (UIVisibleChanged != null)
            UIVisibleChanged(false);
    }

    public virtual void createUnit(int uIndex)
    {
        unitCreators[uIndex].createUnit();
    }

    /// <summary>
    /// Uses skill slot sIndex on the target chosen by skillTarget, if there is one.
    /// </summary>
    public virtual void useSkill(int sIndex)
    {
        SkillSlot slot = skillSlots[sIndex];
        Vector3 target;
        if (slot.skill != null && slot.skill.isReady && skillTarget(slot.skill, out target))
            slot.useSkill(target);
    }

    public virtual void useUltraSkill(int usIndex)
    {
        SkillSlot slot = ultraSkillSlots[usIndex];
        if (slot.skill != null && slot.skill.isReady)
            slot.useSkill(slot.skill.transform.position);
    }
    #endregion api

    #region implementation
    /// <summary>
    /// A heal goes to the most hurt own unit (not the base); any other skill to the enemy the panel's
    /// aim finder picks (the nearest to this side's base within its reach). False when there is no such
    /// target.
    /// </summary>
    bool skillTarget(Skill skill, out Vector3 target)
    {
        Vector3 from = myBase != null ? myBase.transform.position : transform.position;
        WeaponSkill weaponSkill = skill as WeaponSkill;
        Unit unit;
        if (weaponSkill != null && weaponSkill.targetsFriends)
        {
            unit = myUnits.Where(u => u.health < u.startHealth && !(u is BaseUnit))
                .OrderBy(u => (float)u.health / u.startHealth).FirstOrDefault();
        }
        else
        {
            // The panel's own aim finder looks from the base, as a unit's looks from the unit.
            if (aimFinder.owner != myBase)
                aimFinder.init(myBase);
            unit = aimFinder.findAim();
        }
        target = unit != null ? unit.transform.position : from;
        return unit != null;
    }

    /// <summary>
    /// Called when an assistant has been made and placed, before its Start.
    /// </summary>
    protected virtual void onAssistantSpawned(UnitAssistant newAssistant)
    {
    }

    /// <summary>
    /// Battle timers run on scaled time and only while the panel runs.
    /// </summary>
    protected virtual void Update()
    {
        if (!isRunning)
            return;

        battleTime += Time.deltaTime;
        if (!isGameDurationLimitReached && controlPanelModel.gameDurationLimit > 0 && battleTime >= controlPanelModel.gameDurationLimit)
            onGameDurationLimit();

        if (isAssistantRespawning && battleTime >= assistantRespawnTime)
            spawnAssistant();
    }

    /// <summary>
    /// The assistant comes from the model at the layout's assistant position; its arc is centred on
    /// the base start position. It respawns assistantRespawnT seconds after each death.
    /// </summary>
    void spawnAssistant()
    {
        isAssistantRespawning = false;
        if (controlPanelModel.assistantUnitModel == null)
            return;

        var newAssistant = (UnitAssistant)assistantUnitFactory.create(controlPanelModel.assistantUnitModel, null);
        newAssistant.transform.parent = visibleForUnitsField;
        newAssistant.transform.position = playerLvlLayout.assistantStartPos;
        newAssistant.SetAnchor(playerLvlLayout.baseUnitStartPos);
        newAssistant.power = controlPanelModel.assistantUnitPower;
        newAssistant.IsLockSetTarget = isLockAssistantSetTarget;
        newAssistant.IsLockSwitchControlType = isLockAssistantSwitchControlType;
        newAssistant.IsLockGrab = isLockAssistantGrab;
        newAssistant.Destroyed += onAssistantDestroyed;
        assistant = newAssistant;

        if (isGameDurationLimitReached)
            applyBuffs(newAssistant, controlPanelModel.assistantGameDurationLimitBuffs);
        onAssistantSpawned(newAssistant);
    }

    void onAssistantDestroyed(Unit sender)
    {
        sender.Destroyed -= onAssistantDestroyed;
        if (sender != assistant)
            return;
        assistant = null;
        isAssistantRespawning = true;
        assistantRespawnTime = battleTime + controlPanelModel.assistantRespawnT;
    }

    void onUnitCreated(Unit unit)
    {
        unit.Destroyed -= onCreatedUnitDestroyed;
        unit.Destroyed += onCreatedUnitDestroyed;
        if (!createdUnits.Contains(unit))
            createdUnits.Add(unit);
        if (isGameDurationLimitReached)
            applyBuffs(unit, controlPanelModel.unitsGameDurationLimitBuffs);
    }

    void onCreatedUnitDestroyed(Unit unit)
    {
        unit.Destroyed -= onCreatedUnitDestroyed;
        createdUnits.Remove(unit);
    }

    /// <summary>
    /// Past the game duration limit every living unit of this side gets its list of buffs, and so
    /// does every unit made or assistant spawned afterwards.
    /// </summary>
    void onGameDurationLimit()
    {
        isGameDurationLimitReached = true;
        if (myBase != null && !myBase.IsDead)
            applyBuffs(myBase, controlPanelModel.baseGameDurationLimitBuffs);
        if (assistant != null)
            applyBuffs(assistant, controlPanelModel.assistantGameDurationLimitBuffs);
        foreach (Unit unit in myUnits.Where(u => u != myBase && u != assistant).ToList())
            applyBuffs(unit, controlPanelModel.unitsGameDurationLimitBuffs);
    }

    List<Buff> applyBuffs(Unit unit, IEnumerable<BuffModel> buffModels)
    {
        var buffs = new List<Buff>();
        if (buffModels == null)
            return buffs;
        foreach (BuffModel buffModel in buffModels)
        {
            if (buffModel == null)
                continue;
            Buff buff = buffFactory.create(buffModel, null);
            unit.setBuff(buff);
            buffs.Add(buff);
        }
        return buffs;
    }

    /// <summary>
    /// Enrage: the base's health is cut into enrageCount + 1 equal parts. Each time it falls below
    /// the next cut (startHealth * (1 - k / (enrageCount + 1)), k = 1..enrageCount) the side enrages
    /// once: the base gets baseEnrageBuff and every living unit unitEnrageBuff for enrageDuration
    /// seconds, and the resource factory gets enrageResourceDCount resources.
    /// </summary>
    void onBaseHealthChanged(Unit sender, int prevHealth)
    {
        int count = controlPanelModel.enrageCount;
        while (enrageDone < count && sender.health > 0
               && sender.health <= sender.startHealth * (1f - (enrageDone + 1f) / (count + 1f)))
        {
            enrageDone++;
            enrage();
        }
    }

    void enrage()
    {
        var buffs = new List<Buff>();
        if (controlPanelModel.baseEnrageBuff != null)
            buffs.AddRange(applyBuffs(myBase, new[] { controlPanelModel.baseEnrageBuff }));
        if (controlPanelModel.unitEnrageBuff != null)
        {
            foreach (Unit unit in myUnits.Where(u => u != myBase).ToList())
                buffs.AddRange(applyBuffs(unit, new[] { controlPanelModel.unitEnrageBuff }));
        }
        // A buff leaves its unit when its duration is over.
        if (controlPanelModel.enrageDuration > 0)
            buffs.ForEach(buff => buff.duration = controlPanelModel.enrageDuration);
        if (rFactory != null)
            rFactory.Value += controlPanelModel.enrageResourceDCount;
    }
    #endregion implementation
}
