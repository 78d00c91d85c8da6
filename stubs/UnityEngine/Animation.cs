// Stand-in for the Unity engine's Animator, Animation and AnimationState: nothing moves; they keep
// the parameters and clip settings set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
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
