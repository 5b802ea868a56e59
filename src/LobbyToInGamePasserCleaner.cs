/*
 * On scene start, destroys the passer's model instance and clears its current level, so nothing
 * from an earlier choice carries over.
 */
using UnityEngine;

public class LobbyToInGamePasserCleaner : MonoBehaviour
{
	void Start ()
	{
	    var lobbyToInGamePasser = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<LobbyToInGamePasser>();

        lobbyToInGamePasser.clearInGameModel();
	    lobbyToInGamePasser.currentLvl = null;
	}

}
