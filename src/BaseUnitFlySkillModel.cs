/*
 * Fly skill settings: a target offset and the box corners that bound it.
 */
using UnityEngine;

[System.Serializable]
public class BaseUnitFlySkillModel : ActionSkillModel
{
    public Vector3 shift;
    public Vector3 leftBottomLimit;
    public Vector3 rightTopLimit;
}
