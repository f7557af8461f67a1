// Stand-in for the Unity engine: an Animator that draws no clip. A trigger enters the state that
// the scene gives it, which lasts the state's length, then calls the state's event if it has one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private class State
        {
            public string name;
            public float length;
            public UnityAction animationEvent;
        }

        private readonly Dictionary<string, State> states = new Dictionary<string, State>();
        private State current;
        private float currentEnd;

        // Scene setup: what the trigger plays.
        public void AddState(string trigger, string state, float length, UnityAction animationEvent = null)
        {
            states[trigger] = new State { name = state, length = length, animationEvent = animationEvent };
        }

        public void SetTrigger(string trigger)
        {
            if (!states.TryGetValue(trigger, out State state)) return;
            Engine.StopCoroutines(this, null);
            Engine.StartCoroutine(this, Play(state), null);
        }

        private IEnumerator Play(State state)
        {
            current = state;
            currentEnd = Time.time + state.length;
            yield return new WaitForSeconds(state.length);
            state.animationEvent?.Invoke();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Time.time < currentEnd ? current.name : null);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string name;

        internal AnimatorStateInfo(string name)
        {
            this.name = name;
        }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }
}
