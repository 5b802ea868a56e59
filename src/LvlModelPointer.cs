/*
 * Holds a level name set in the inspector and exposes it read-only for LevelData lookups.
 */
using UnityEngine;

public class LvlModelPointer : MonoBehaviour {

    public string _lvlModelName;

    public string LvlModelName
    {
        get
        {
            return _lvlModelName;
        }
    }
}
