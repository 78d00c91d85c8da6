// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Coroutine.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        #region FIELDS
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _started;
        #endregion

        #region PROPERTIES
        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }
        #endregion

        #region METHODS
        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
        #endregion
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal bool IsActiveAndEnabled
        {
            get { return enabled && !_destroyed && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            // Nothing checks that the GameObject is active here; Unity refuses to start a
            // coroutine on an inactive GameObject and logs an error.
            if (coroutine.Step())
            {
                Engine.AddCoroutine(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        #region FIELDS
        internal readonly MonoBehaviour _owner;
        internal readonly int _startFrame = Engine.FrameCount;
        private readonly IEnumerator _routine;
        #endregion

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        /// <summary>
        /// The yielded value is never read, so every yield waits exactly one frame; Unity honours
        /// WaitForSeconds, WaitUntil and nested coroutines.
        /// </summary>
        internal bool Step()
        {
            return _routine.MoveNext();
        }
    }
}
