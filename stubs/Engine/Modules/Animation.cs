// Stand-in for the Unity engine (UnityEngine): the Animator, driven by a controller that the scene hands it as data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The states and transitions: transitions maps a trigger name to the state it leads to; for bools
    /// "name" when set true and "!name" when set false. stateLengths in seconds (1 when absent).
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "Idle";
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        public Dictionary<string, float> stateLengths = new Dictionary<string, float>();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    /// <summary>Goes to the state a trigger or bool change leads to; the time in a state runs with Time and speed.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float timeInState;

        string State => state ??= runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "";

        public void SetTrigger(string name) => Follow(name);
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            bools[name] = value;
            Follow(value ? name : "!" + name);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;

        public void Play(string stateName)
        {
            state = stateName;
            timeInState = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = runtimeAnimatorController != null && runtimeAnimatorController.stateLengths.TryGetValue(State, out float l) ? l : 1;
            return new AnimatorStateInfo { state = State, length = length, normalizedTime = timeInState / length };
        }

        void Follow(string key)
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue(key, out string next) && next != State)
                Play(next);
        }

        void Update() => timeInState += Time.deltaTime * speed;

        // As in the engine, an object switched off starts over in the default state.
        void OnDisable()
        {
            state = null;
            timeInState = 0;
            bools.Clear();
        }
    }
}
