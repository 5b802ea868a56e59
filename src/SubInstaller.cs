using UnityEngine;
using ModestTree.Zenject;

/// <summary>
/// Adds per-panel bindings: ControlPanelFactory calls it inside the panel's scope, before the
/// panel is built.
/// </summary>
public abstract class SubInstaller : MonoBehaviour
{
    public abstract void InstallBindings(BindScope scope, DiContainer parent);
}
