using UnityEngine;

public class Preloader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Startup scene that immediately loads the lobby scene by name.
        Application.LoadLevel("lobby");
	}
}
