/*
 * Extends the GUI layout with visible and unvisible field transforms and an array of per-player
 * level layouts.
 */
using UnityEngine;

public interface ILevelLayout : ILevelGUILayout {
    Transform  visibleField     { get; }
    Transform  unvisibleField     { get; }
    IPlayerLevelLayout[]      playerLevelLayout { get; }
}
