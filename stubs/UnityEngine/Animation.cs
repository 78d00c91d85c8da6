// Stand-in for the Unity engine's Animator, Animation and AnimationState: nothing moves; Animator
// takes its parameters and Animation keeps the clip settings set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        // A clip's state, made when it is first asked for (the clips themselves are not loaded).
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!_states.TryGetValue(name, out state))
                {
                    state = new AnimationState { name = name };
                    _states[name] = state;
                }
                return state;
            }
        }
    }
}
