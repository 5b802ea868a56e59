/*
 * Survival-mode AI panel that escalates over time. While it runs, a MonoBehaviour Invoke fires
 * RunNextWave every WavePeriod seconds. Each wave increments Wave, then raises unit creator power,
 * raises resource income and may spawn a mini boss, each within its own wave range, before
 * scheduling the next wave. stop cancels the pending invoke.
 */
using UnityEngine;
using MVVMUtils;
using ModestTree.Zenject;
using System;
using Utils;

public class SurvivalAIControlPanel : StupidAIControlPanel
{
    #region fields
    public int Wave{get;private set;}

    SurvivalAIControlPanelModel survivalCpModel;

    /// <summary>
    /// Prevents a second RunNextWave from being scheduled when run is called again, and lets stop
    /// skip CancelInvoke when nothing is pending.
    /// </summary>
    bool isWaveTimerRunned = false;

    [Inject(InGameConstants.UnitFieldMarker.visibleField)]
    Transform visibleForUnitsField;
    #endregion fields

    #region api
    // override model setter
    public override IModel model
    {
        set
        {
            base.model = value; // Use base setter function
            survivalCpModel = (SurvivalAIControlPanelModel)value;
        }
    }
    // override run() 
    public override void run()
    {
        base.run();
        RunWaveTimer();
    }
    public override void stop()
    {
        base.stop();
        StopWaveTimer();
    }
    #endregion api

    #region implemenatation
	void RunWaveTimer()
	{
        if ( isWaveTimerRunned == true )
            return;
        isWaveTimerRunned = true;
        Invoke("RunNextWave", survivalCpModel.WavePeriod);
	}
    void StopWaveTimer()
    {
        if ( isWaveTimerRunned == false )
            return;
        isWaveTimerRunned = false;
        CancelInvoke("RunNextWave");
    }
    void RunNextWave()
    {
        // Clearing the flag first lets the RunWaveTimer call at the end pass its guard and
        // schedule the next wave.
        isWaveTimerRunned = false;
        Wave++;
        Debug.Log(String.Format("nex wave: {0}", Wave));
        IncreaseUnitPower();
        IncreaseResource();
        CreateMiniBoss();
        RunWaveTimer();
    }
    void IncreaseResource()
    {
        // Both bounds are inclusive. With the defaults 1 and 3, waves 1, 2 and 3 each add 1, so
        // income ends 3 above its starting value.
        if ( survivalCpModel.ResourceIncreaseStartWave <= Wave && Wave <= survivalCpModel.ResourceIncreaseFinishCount)
        {
            rFactory.ResourcePerSecond += survivalCpModel.ResourceIncreaseDValue;
        }
    }
    void IncreaseUnitPower()
    {
        if ( survivalCpModel.UnitPowerIncreaseStartWave <= Wave && Wave <= survivalCpModel.UnitPowerIncreaseFinishCount)
        {
            foreach ( UnitCreator cr in unitCreators)
            {
                cr.unitStartPower += survivalCpModel.UnitPowerIncreaseValue;  
            }
        }
    }
    void CreateMiniBoss()
    {
        if ( survivalCpModel.MiniBossWave <= 0 || survivalCpModel.MiniBossModel == null )
            return;
        // Example: MiniBossWave 3 spawns at waves 3, 6 and 9. A zero or negative value, or a
        // missing model, returns early above, which also avoids a modulo by zero.
        if ( Wave % survivalCpModel.MiniBossWave == 0 )
        {
            Unit assist = assistantUnitFactory.create(survivalCpModel.MiniBossModel, null);
      		assist.transform.parent = visibleForUnitsField;
            assist.transform.position = playerLvlLayout.assistantStartPos;   
        }
    }
	#endregion implemenatation
}
