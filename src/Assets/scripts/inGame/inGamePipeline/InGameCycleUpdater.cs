using System;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Scene object that gives a plain class a per-frame call; it goes with the scene.
    /// </summary>
    public class InGameCycleUpdater : MonoBehaviour
    {
        public Action onUpdate;

        private void Update()
        {
            if (onUpdate != null)
                onUpdate();
        }
    }
}
