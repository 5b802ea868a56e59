/*
 * Groups in-game marker enums for the timer label, the two unit fields and the control panel tag.
 */
using UnityEngine;

public static class InGameConstants {
    public enum UILabelsMarker {
        timer
    }

    public enum UnitFieldMarker {
        visibleField,
        unvisibleField
    }

    public enum GameObjectTags {
        controlPanel
    }
}
