using System.Collections.Generic;
using System.Linq;
using MVVMUtils;
using UnityEngine;
using Assets.scripts.inGame.units;

/// <summary>
/// Computer side. While its AI runs it orders units every iterCallT seconds, uses its skills in a
/// repeating cycle, fires ultra skills when ready, aims its assistant at what the assistant AI sees
/// and may switch the assistant's control type once after a random time.
/// </summary>
public class StupidAIControlPanel : ControlPanel
{
    #region fields
    StupidAIControlPanelModel aiModel;
    IUnitAssistantAI unitAssistantAI;

    bool isAIStarted;
    bool isAIRunning;
    float iterTime;
    int plannedCreator = -1;

    bool isSkillCycleRunning;
    float skillCycleTime;
    readonly HashSet<int> doneSkillRequests = new HashSet<int>();

    float assistantSwitchTime = -1f;
    float lastAimY = float.NaN;
    #endregion fields

    #region api
    public override IModel model
    {
        set
        {
            base.model = value;
            aiModel = (StupidAIControlPanelModel)value;
        }
    }

    public void SetUnitAssistantAI(IUnitAssistantAI unitAssistantAI)
    {
        this.unitAssistantAI = unitAssistantAI;
        if (assistant != null)
            unitAssistantAI.SetUnitAssistant(assistant);
    }

    /// <summary>
    /// The AI starts with the first run; later runs (after a stop) keep whatever RunAI/StopAI left.
    /// </summary>
    public override void run()
    {
        base.run();
        if (!isAIStarted)
        {
            isAIStarted = true;
            RunAI();
        }
    }

    public void RunAI()
    {
        if (isAIRunning)
            return;
        isAIRunning = true;
        iterTime = 0;
        RunSkillUsingCycle();
    }

    public void StopAI()
    {
        if (!isAIRunning)
            return;
        isAIRunning = false;
        StopSkillUsingCycle();
    }
    #endregion api

    #region implementation
    protected virtual void RunSkillUsingCycle()
    {
        isSkillCycleRunning = true;
        skillCycleTime = 0;
        doneSkillRequests.Clear();
    }

    protected virtual void StopSkillUsingCycle()
    {
        isSkillCycleRunning = false;
    }

    protected virtual void TryActivateUltraSkills()
    {
        for (int i = 0; i < ultraSkillSlots.Count; i++)
        {
            if (ultraSkillSlots[i].skill != null && ultraSkillSlots[i].skill.isReady)
                useUltraSkill(i);
        }
    }

    protected override void onAssistantSpawned(UnitAssistant newAssistant)
    {
        base.onAssistantSpawned(newAssistant);
        if (unitAssistantAI != null)
            unitAssistantAI.SetUnitAssistant(newAssistant);
        lastAimY = float.NaN;
        assistantSwitchTime = aiModel.switchAssistantControlType
            ? aiModel.minSwitchAssistantControlTypeT + Random.value * (aiModel.maxSwitchAssistantControlTypeT - aiModel.minSwitchAssistantControlTypeT)
            : -1f;
    }

    protected override void Update()
    {
        base.Update();
        if (!isRunning || !isAIRunning)
            return;

        iterTime += Time.deltaTime;
        if (aiModel.iterCallT > 0 && iterTime >= aiModel.iterCallT)
        {
            iterTime -= aiModel.iterCallT;
            orderUnit();
            TryActivateUltraSkills();
        }

        if (isSkillCycleRunning)
            updateSkillCycle();

        updateAssistant();
    }

    /// <summary>
    /// The AI plans a random creator and orders it once it can pay; with stupidChance it orders a
    /// random one instead, whatever the plan.
    /// </summary>
    void orderUnit()
    {
        if (unitCreators.Count == 0)
            return;
        if (Random.value < aiModel.stupidChance)
        {
            createUnit(randomIndex(unitCreators.Count));
            return;
        }
        if (plannedCreator < 0 || plannedCreator >= unitCreators.Count)
            plannedCreator = randomIndex(unitCreators.Count);
        if (unitCreators[plannedCreator].isAvailable)
        {
            createUnit(plannedCreator);
            plannedCreator = -1;
        }
    }

    /// <summary>
    /// Every request uses its skill once per cycle, delay seconds after the cycle starts; the cycle
    /// restarts every skillUsingCycleDuration seconds.
    /// </summary>
    void updateSkillCycle()
    {
        if (aiModel.skillUsingRequests == null || aiModel.skillUsingCycleDuration <= 0)
            return;
        skillCycleTime += Time.deltaTime;
        for (int i = 0; i < aiModel.skillUsingRequests.Count; i++)
        {
            var request = aiModel.skillUsingRequests[i];
            if (request.delay <= skillCycleTime && !doneSkillRequests.Contains(i)
                && request.skillIndex >= 0 && request.skillIndex < skillSlots.Count)
            {
                doneSkillRequests.Add(i);
                useSkill(request.skillIndex);
            }
        }
        if (skillCycleTime >= aiModel.skillUsingCycleDuration)
        {
            skillCycleTime -= aiModel.skillUsingCycleDuration;
            doneSkillRequests.Clear();
        }
    }

    /// <summary>
    /// In fixedPos the assistant is moved along its arc to the height of the unit its AI sees and
    /// fires whenever its weapon is ready.
    /// </summary>
    void updateAssistant()
    {
        if (assistant == null)
            return;

        if (assistantSwitchTime >= 0)
        {
            assistantSwitchTime -= Time.deltaTime;
            if (assistantSwitchTime < 0)
            {
                assistant.controlType = assistant.controlType == UnitAssistant.ControlType.fixedPos
                    ? UnitAssistant.ControlType.freeMovement
                    : UnitAssistant.ControlType.fixedPos;
            }
        }

        Unit target = unitAssistantAI != null ? unitAssistantAI.TargetUnit : null;
        if (assistant.controlType != UnitAssistant.ControlType.fixedPos || target == null)
            return;
        float y = target.transform.position.y;
        if (float.IsNaN(lastAimY) || Mathf.Abs(y - lastAimY) > 0.25f)
        {
            lastAimY = y;
            assistant.setPosition(y);
        }
        if (assistant.rangeWeapon.isReady)
            assistant.FireFromRangeWeapon();
    }

    static int randomIndex(int count)
    {
        return Mathf.Min((int)(Random.value * count), count - 1);
    }
    #endregion implementation
}
