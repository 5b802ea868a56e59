/*
 * Builds BumpAndBuffSkill instances through the injected skill factory and gives each one the
 * group bit injected for this context; the cast fails for other skill types.
 */
using ModestTree.Zenject;

public class BumpAndBuffSkillFactory<ModelT> : SkillFactory<ModelT> where ModelT : SkillModel
{
    private readonly int myGroupBit;

    public BumpAndBuffSkillFactory(IFactory<Skill> factory, [Inject(InGameCompositonContext.ContextVar.myGroupBit)] int myGroupBit)
        : base(factory) {
        this.myGroupBit = myGroupBit;
    }

    public override Skill create(MVVMUtils.IModel model, System.Object[] args = null)
    {
        var skill = (BumpAndBuffSkill)base.create(model, args);
        skill.setMyGroupBit(myGroupBit);
        return skill;
    }
}
