/*
 * Holds the serialized settings for one side of a battle, edited in the inspector. They cover its
 * group, view type, base and assistant units with power multipliers, resource factory, skills,
 * unit creators, enrage, extra units, time-limit buffs and aim finder. Header attributes only
 * group the fields in the inspector. ControlPanelStatistics declares per-side battle figures with
 * private setters.
 */
using System.Collections.Generic;
using MVVMUtils;
using UnityEngine;


[System.Serializable]
public class ControlPanelModel : IModel
{
    /// <summary>
    /// Compared bitwise in BaseFinishScenario: panels whose groupIds share a bit fall on the same
    /// side when a base is destroyed, and groupId 1 is treated as the player in battle analytics.
    /// </summary>
    [Header("Common")]
    public int groupId;
    /// <summary>
    /// ControlPanelViewFactoryController uses this as the key to pick a view factory; null or empty
    /// gives no key.
    /// </summary>
    public string controlPanelViewType;
    public bool upgradesPopup;

    [Header("Base unit")]
    public BaseUnitModel baseUnitModel;
    public float baseUnitPower = 1f;

    [Header("Resource")]
    public ResourceFactoryModel resourcesFactoryModel;

    [Header("Skills")]
    public List<SkillSlotModel> skillSlotModels;

    [Header("Unit spawners")]
    public List<UnitCreatorModel> unitCreatorModels;

    [Header("Ultra skills")]
    public List<SkillSlotModel> ultraSkillSlotControllerModels;

    [Header("Assistant")]
    public UnitAssistantModel assistantUnitModel;
    public float assistantUnitPower = 1f;
    public float assistantRespawnT;

    [Header("Enrage")]
    public int enrageCount;
    public int enrageResourceDCount;
    public BuffModel unitEnrageBuff;
    public BuffModel baseEnrageBuff;
    public float enrageDuration;

    [Header("Additional units")]
    public List<UnitModel> additionalVisibleUnitModels; // Additional units (visible for rival units)
    public List<UnitModel> additionalInvisibleUnitModels; // Additional units (not visible for rival units)

    [Header("Game limition")]
    public float gameDurationLimit = 180f; // In seconds
    public List<BuffModel> baseGameDurationLimitBuffs;
    public List<BuffModel> unitsGameDurationLimitBuffs;
    public List<BuffModel> assistantGameDurationLimitBuffs;

    [Header("Aim finder")]
    public AimFinderModel aimFinderModel;
    [Header("")]
    public bool isBaseCompletelyDeath;
}

public class ControlPanelStatistics {

    public int spentResource {get; private set;}
    public int gameDuration {get; private set;}
    public int[] createdUnitCount {get; private set;}
    public int[] deadUnitCount {get; private set;}
    public int[] killedUnitCount {get; private set;}
    public float baseHealthPath {get; private set;}

    #region MonoBehaviour
    public ControlPanelStatistics(List<ControlPanel> alliesControlPanles, List<ControlPanel> enemyControlPanles)
    {
    }
    #endregion MonoBehaviour

    #region implementation
    #endregion implementation
}
