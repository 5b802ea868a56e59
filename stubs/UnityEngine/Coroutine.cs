// Stands in for UnityEngine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, CustomYieldInstruction, AsyncOperation, ResourceRequest.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitFor;
        int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop() { done = true; }

        internal void Wait(object y)
        {
            waitFor = y;
            yieldFrame = Time.frameCount;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) resumeAt = Time.time + w.seconds;
        }

        internal bool Ready()
        {
            if (owner.destroyed) { done = true; return false; }
            if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
            if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
            if (Time.frameCount <= yieldFrame) return false;
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)waitFor).keepWaiting;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this class does not implement IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int readyFrame;

        public bool isDone { get { return Time.frameCount >= readyFrame; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object loaded;

        internal ResourceRequest(Object loaded)
        {
            this.loaded = loaded;
            // Unlike a real load, the asset is held from the start and isDone turns true on the
            // next frame.
            readyFrame = Time.frameCount + 1;
        }

        public Object asset { get { return loaded; } }
    }
}
