/*
 * Starts a level from the lobby. When a listed trigger fires, the trigger's model is copied into
 * the shared passer. Each control panel that asks for an upgrades popup is then queued and shown
 * one at a time, and the model's scene loads after the last one. Declining any popup clears the
 * queue and the passer's model, so nothing loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class InGameLoadingController : MonoBehaviour
{
    public  List<InGameLoadingTrigger> _inGameLoadingTriggers;

    protected LobbyToInGamePasser       passer;
    protected SceneLoaderManager        sceneLoaderManager;

    private PopupManager                popupManager;
    private Queue<ControlPanelModel>    panelModelsToUpgrade    = new Queue<ControlPanelModel>();

    protected virtual void Awake()
    {
        passer = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<LobbyToInGamePasser>();
        popupManager = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<PopupManager>();
        sceneLoaderManager = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>();

        _inGameLoadingTriggers.ForEach(trigger => trigger.InGameLoadingRequestEvent += 
            onInGameLoadingRequestEvent);
    }
    protected virtual void onInGameLoadingRequestEvent(InGameLoadingTrigger sender)
    {
        var currentInGameModelPrefab = sender.InGameModel;

        // A trigger whose prefab failed to load gives null, and the request is dropped without
        // touching the passer.
        if (currentInGameModelPrefab == null)
            return;

        // From here on the passer's instance is read, not the prefab, so changes made through the
        // popups land on that copy.
        passer.setInGameModelFromPrefab(currentInGameModelPrefab);

        passer.currentInGameModel.controlPanelModels.ForEach(cpModel =>
        {
            if (cpModel.upgradesPopup)
                panelModelsToUpgrade.Enqueue(cpModel);
        });
        
        // With three panels that set upgradesPopup, the first opens now and two wait in the queue;
        // with none, the scene loads at once.
        if (panelModelsToUpgrade.Count > 0)
            openUpgradesPopup(panelModelsToUpgrade.Dequeue());
        else
            loadInGame();
    }
   

    private void openUpgradesPopup(ControlPanelModel cpModel)
    {
        popupManager.OpenPopup("UpgradesPopup",
        aPopup =>
        {
            var popup = (aPopup as UpgradesPopup2);

            popup.Init(new UpgradesPopup2.PlayerControllerSettings
            {
                ControlPanelModel = cpModel,
                IsSave = true,
                IsLoad = true
            });
        },
        aPopup =>
        {
            var popup = (aPopup as UpgradesPopup2);
            OnCloseUpgradesPopup(popup.IsInGameLoadingRequest);
        });
    }
    protected virtual void loadInGame()
    {
        sceneLoaderManager.loadScene(passer.currentInGameModel.sceneName);
    }
    protected virtual void OnCloseUpgradesPopup(bool isGoToInGame)
    {
        if (isGoToInGame)
        {
            if (panelModelsToUpgrade.Count > 0)
                openUpgradesPopup(panelModelsToUpgrade.Dequeue());
            else
                loadInGame();
        }
        else
        {
            // Declining drops the remaining panels, so a later request starts with an empty queue.
            panelModelsToUpgrade.Clear();
            passer.clearInGameModel();
        }
    }
}
