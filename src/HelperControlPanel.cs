/*
 * Control panel that takes no actions itself: skills, ultra skills and the skill cycle are
 * emptied, and createUnit only raises fakeCreateUnitEventHandler with the unit index instead of
 * building a unit.
 */
using UnityEngine;
using MVVMUtils;
using ModestTree.Zenject;
using System;
using Utils;

public class HelperControlPanel : StupidAIControlPanel
{

    public event Action<int> fakeCreateUnitEventHandler;
    #region api
    public override void createUnit(int uIndex) 
    {
        if ( fakeCreateUnitEventHandler != null )
            fakeCreateUnitEventHandler(uIndex);
    }
    public override void useSkill(int sIndex) { }
    public override void useUltraSkill(int usIndex) { }
    #endregion api

    #region overriden
    protected override void RunSkillUsingCycle() { }
    protected override void StopSkillUsingCycle() { }
    protected override void TryActivateUltraSkills() { }
    #endregion overriden
}
