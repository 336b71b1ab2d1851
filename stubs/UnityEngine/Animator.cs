// Stand-in for the Unity engine's Animator (UnityEngine): a controller's states, their
// StateMachineBehaviours, and transitions on triggers or after a time in the state.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        public RuntimeAnimatorController runtimeAnimatorController;

        internal readonly HashSet<string> triggers = new HashSet<string>();
        internal string currentState;
        float timeInState;

        public void SetTrigger(string _name) => triggers.Add(_name);

        /// <summary>One frame: at most one transition, then the state's update.</summary>
        internal void Step()
        {
            if (!enabled || !(runtimeAnimatorController is AnimatorController controller))
            {
                return;
            }
            if (currentState == null)
            {
                Enter(controller, controller.states[0].name);
                return;
            }
            timeInState += Time.deltaTime;
            var transition = controller.transitions.OrderBy(t => t.from != null).FirstOrDefault(t => (t.from == null || t.from == currentState)
                && (t.trigger != null ? triggers.Contains(t.trigger) : timeInState >= t.after));
            if (transition.to != null)
            {
                if (transition.trigger != null)
                {
                    triggers.Remove(transition.trigger);
                }
                Enter(controller, transition.to);
                return;
            }
            foreach (var behaviour in controller.Behaviours(currentState))
            {
                Engine.Guard(() => behaviour.OnStateUpdate(this, default, 0));
            }
        }

        /// <summary>
        /// Leaving a state calls nothing on the old state's behaviours here, whereas Unity calls
        /// their OnStateExit; this stub's StateMachineBehaviour has no such method.
        /// </summary>
        void Enter(AnimatorController _controller, string _state)
        {
            currentState = _state;
            timeInState = 0f;
            foreach (var behaviour in _controller.Behaviours(_state))
            {
                // Behaviours receive a default AnimatorStateInfo and layer 0 here, in both
                // OnStateEnter and OnStateUpdate, where Unity passes the state's actual info and
                // its layer index.
                Engine.Guard(() => behaviour.OnStateEnter(this, default, 0));
            }
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>The animator controller asset, built in code: the first state is the entry state.</summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        internal readonly List<(string name, StateMachineBehaviour[] behaviours)> states = new List<(string, StateMachineBehaviour[])>();
        internal readonly List<(string from, string to, string trigger, float after)> transitions = new List<(string, string, string, float)>();

        public AnimatorController State(string _name, params StateMachineBehaviour[] _behaviours)
        {
            states.Add((_name, _behaviours));
            return this;
        }

        /// <summary>A transition taken on a trigger; a null origin means any state.</summary>
        public AnimatorController OnTrigger(string _from, string _trigger, string _to)
        {
            transitions.Add((_from, _to, _trigger, 0f));
            return this;
        }

        public AnimatorController After(string _from, float _seconds, string _to)
        {
            transitions.Add((_from, _to, null, _seconds));
            return this;
        }

        internal IEnumerable<StateMachineBehaviour> Behaviours(string _state) => states.First(s => s.name == _state).behaviours;
    }
}
