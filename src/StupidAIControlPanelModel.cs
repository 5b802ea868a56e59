/*
 * Serialized tuning for the simple AI panel: bounds for the assistant control-switch interval,
 * timed skill-use requests, and the stupidChance and iterCallT settings.
 */
using System;
using System.Collections.Generic;
using MVVMUtils;
using UnityEngine;


[System.Serializable]
public class StupidAIControlPanelModel : ControlPanelModel
{
    [Header("Assistant AI")]
    public bool switchAssistantControlType;
    public float minSwitchAssistantControlTypeT;
    public float maxSwitchAssistantControlTypeT;

    [Header("Skill AI")]
    public float skillUsingCycleDuration;
    public List<SkillUsingRequestModel> skillUsingRequests;

    [Header("Common AI")]
    public float stupidChance = 0.05f;
    public float iterCallT = 1f;

    [Serializable]
    public class SkillUsingRequestModel {
        public int skillIndex;
        public float delay;
    }
}
