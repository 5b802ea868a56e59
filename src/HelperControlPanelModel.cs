/*
 * Serialized model for the helper panel, adding nothing to StupidAIControlPanelModel.
 */
using System;
using MVVMUtils;
using UnityEngine;


[System.Serializable]
public class HelperControlPanelModel : StupidAIControlPanelModel
{
}
