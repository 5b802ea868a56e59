/*
 * Holds what the lobby hands to the level scene: an instance of the chosen in-game model kept
 * under this object, the current level data and a finish context.
 */
using UnityEngine;

using Assets.scripts.inGame.inGamePipeline;

public class LobbyToInGamePasser : MonoBehaviour 
{
    public InGameModel 
            currentInGameModel           { get; private set; }
    public LevelData    
            currentLvl                   { get; set; }



    /// <summary>
    /// Any earlier instance is destroyed first, so only one copy is referenced at a time.
    /// </summary>
    public void setInGameModelFromPrefab(InGameModel InGamePrefab)
    {
        if (currentInGameModel != null)
        {
            clearInGameModel();
        }

        currentInGameModel = Object.Instantiate(InGamePrefab);

        currentInGameModel.transform.parent = this.transform;
    }

    public void clearInGameModel()
    {
        if (currentInGameModel != null)
        {
            Destroy(currentInGameModel.gameObject);
            currentInGameModel = null;
        }
    }

    public FinishScenearioContext FnishScenearioContext          { get; set; }

}
