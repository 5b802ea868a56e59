using ModestTree.Zenject;

/// <summary>
/// Makes skills of one model type; subclasses hand the new skill what it needs before its Start.
/// </summary>
public class SkillFactory<ModelT> : MVVMUtils.BaseModelViewFactory<ModelT, Skill> where ModelT : SkillModel
{
    public SkillFactory(IFactory<Skill> factory) : base(factory)
    {
    }
}
