/*
 * Survival settings read by SurvivalAIControlPanel: the mini boss model and its spacing, the wave
 * period in seconds, and inclusive wave ranges with per-wave amounts for unit power and resource
 * increases.
 */
using MVVMUtils;
using UnityEngine;


public class SurvivalAIControlPanelModel : StupidAIControlPanelModel
{
    [Header("MiniBoss")]
    public UnitModel MiniBossModel;
    public int MiniBossWave;
    
    [Header("Wave")]
    public float WavePeriod = 30;
    
    [Header("Unit power increase")]
    public int UnitPowerIncreaseStartWave = 4;
    public int UnitPowerIncreaseFinishCount = 9999;
    public float UnitPowerIncreaseValue = 0.05f;

    [Header("Rsource increase")]
    public int ResourceIncreaseStartWave = 1;
    public int ResourceIncreaseFinishCount = 3;
    public int ResourceIncreaseDValue = 1;
}
