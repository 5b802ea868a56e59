/*
 * Filters story level load requests before the base controller handles them. It finds the sender's
 * level through LvlModelPointer and DataStorage, stores it in the passer and then calls the base
 * handler. Closing the upgrades popup without entering the game clears that stored level again.
 */
using System;
using UnityEngine;

public class StoryInGameLoadingController : InGameLoadingController
{

    protected override void onInGameLoadingRequestEvent(InGameLoadingTrigger sender)
    {
        var levelPointer = sender.GetComponent<LvlModelPointer>();
        // A trigger without a pointer, or with an unknown level name, only logs and loads nothing.
        if (levelPointer == null)
        {
            Debug.Log("InGameLoadingTrigger has not LvlModelPointer!");
            return;
        }

        var levelModel = DataStorage.Instance.GetData<LevelData>(levelPointer.LvlModelName);
        if (levelModel == null)
        {
            Debug.Log(String.Format("can not find llModel with {0} name!", levelPointer.LvlModelName));
            return;
        }

        // A locked level goes ahead only when AllowRunLockedLevels is set.
        if (!levelModel.LevelUD.IsLocked || AppConstants.LobbySettings.AllowRunLockedLevels)
        {
            // When IsPrevLevel is true for the configured last available level, the request is
            // dropped without a log.
            if (!levelModel.IsPrevLevel(AppConstants.LobbySettings.LastAvailabelStoryLevel))
            {
                // The level is stored before the base handler runs.
                passer.currentLvl = levelModel;
                base.onInGameLoadingRequestEvent(sender);
            }
        }
    }

    protected override void OnCloseUpgradesPopup(bool isGoToInGame)
    {
        base.OnCloseUpgradesPopup(isGoToInGame);
        if (!isGoToInGame)
            passer.currentLvl = null;
    }
}
