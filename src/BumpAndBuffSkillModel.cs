using System;

/// <summary>
/// Enemy units within radius of the target point are pushed bumpDistance away from it; friendly units
/// there get buffModel.
/// </summary>
[Serializable]
public class BumpAndBuffSkillModel : ActionSkillModel
{
    public float radius = 2f;
    public float bumpDistance = 1.5f;
    public BuffModel buffModel;
}
