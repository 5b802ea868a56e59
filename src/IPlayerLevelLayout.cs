/*
 * Adds per-player spawn data: base unit and assistant start positions, a jagged array of spawning
 * transforms, and additional unit positions.
 */
using UnityEngine;

public interface IPlayerLevelLayout : IPlayerGUILayout
{
    Vector3 baseUnitStartPos                { get; }
    Vector3 assistantStartPos               { get; }

    Transform[][] unitSpawningPos           { get; }
    Vector3[]     additionalUnitPos         { get; }
}
