using MVVMUtils;

/// <summary>
/// Common settings of every skill. skillViewType names the anchor on the base art where the skill
/// is placed (BaseUnitView.SkillPossitionMap).
/// </summary>
[System.Serializable]
public class SkillModel : IModel
{
    public string skillViewType;
}
