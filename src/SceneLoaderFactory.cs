using UnityEngine;

/// <summary>
/// Marks the loading screen a scene load should use; SceneLoaderManager receives it with the load
/// request.
/// </summary>
public class SceneLoaderFactory : MonoBehaviour
{
}
