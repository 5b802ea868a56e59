// Stands in for UnityEngine.Animator, Animation and their helper types: parameters and played states are recorded, nothing is animated;
// a legacy Animation's clip runs for its length and then sends its end event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>stand-in only: the controller's parameters and layers, as an inspector would set them.</summary>
        public List<AnimatorControllerParameter> declaredParameters = new List<AnimatorControllerParameter>();
        public List<string> layerNames = new List<string> { "Base Layer" }; // stand-in only

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly HashSet<string> warned = new HashSet<string>();

        /// <summary>Last state played through Play.</summary>
        public string playedState { get; private set; } // stand-in only

        public AnimatorControllerParameter[] parameters { get { return declaredParameters.ToArray(); } }

        /// <summary>An undeclared parameter warns once per name; its value is kept anyway.</summary>
        void Check(string name)
        {
            if (!declaredParameters.Any(p => p.name == name) && warned.Add(name))
                Debug.LogWarning("Animator '" + this.name + "': parameter '" + name + "' does not exist.");
        }

        void Set(string name, object value)
        {
            Check(name);
            values[name] = value;
        }

        T Get<T>(string name)
        {
            object v;
            Check(name);
            return values.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetTrigger(string name) { Set(name, true); }
        public void ResetTrigger(string name) { Set(name, false); }
        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }

        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer) { playedState = stateName; }

        public int GetLayerIndex(string layerName) { return layerNames.IndexOf(layerName); }

        public void Update(float deltaTime) { }
    }

    /// <summary>stand-in only: a legacy clip as an inspector would set it, with the function its end event calls.</summary>
    public class AnimationClip
    {
        public string name;
        public float length;
        public string endEvent;
    }

    /// <summary>Plays a named clip for its length on scaled time; at its end the clip's end event reaches the object's scripts.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>(); // stand-in only
        public string playedClip { get; private set; } // stand-in only
        float playedTime;

        public bool Play(string animation)
        {
            if (!clips.Any(c => c.name == animation))
                return false;
            playedClip = animation;
            playedTime = 0;
            return true;
        }

        /// <summary>stand-in only: moved by the frame loop.</summary>
        internal void Advance(float deltaTime)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == playedClip);
            if (clip == null || (playedTime += deltaTime) < clip.length)
                return;
            playedClip = null;
            if (clip.endEvent != null)
                gameObject.SendMessage(clip.endEvent);
        }
    }
}
