using MVVMUtils;

/// <summary>
/// A skill slot of a panel: its skill (null for an empty slot) and the power the skill gets.
/// </summary>
[System.Serializable]
public class SkillSlotModel : IModel
{
    public SkillModel skill;
    public float power = 1f;
}
