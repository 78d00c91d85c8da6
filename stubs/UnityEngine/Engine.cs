// Stand-in for the Unity engine's player loop: the host API that steps frames, feeds input and sends the engine's messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        #region FIELDS
        private const float FRAME = 1.0f / 60.0f;
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        private static readonly List<NavMeshAgent> _agents = new List<NavMeshAgent>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        #endregion

        #region HOST API
        public static int FrameCount { get; private set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return _objects.FindAll(o => !o._destroyed); }
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            Colliders.Clear();
            _agents.Clear();
            _coroutines.Clear();
            Physics.Reset();
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            AudioListener.volume = 1f;
        }

        public static void Step()
        {
            Step(FRAME);
        }

        public static void Step(float unscaledDeltaTime)
        {
            FrameCount++;
            Time.Advance(unscaledDeltaTime);
            Input.Advance();
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b._awoken && !b._started && b.IsActiveAndEnabled)
                {
                    b._started = true;
                    Call(b, "Start", null);
                }
            }
            CallStarted("Update");
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._startFrame < FrameCount && _coroutines.Contains(c) && !c.Step())
                {
                    _coroutines.Remove(c);
                }
            }
            // Physics advances here, after Update and the coroutines, and no FixedUpdate message
            // is sent; in Unity FixedUpdate and the physics step come before Update.
            Physics.Simulate();
            foreach (NavMeshAgent agent in _agents.ToArray())
            {
                agent.Move();
            }
            CallStarted("LateUpdate");
            StopInactiveCoroutines();
        }

        public static void Run(float seconds)
        {
            for (float passed = 0.0f; passed < seconds - 0.0001f; passed += FRAME)
            {
                Step(FRAME);
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.QueueKey(key);
        }

        public static void SetPointer(Vector3 screenPosition)
        {
            Input.QueuePointer(true, screenPosition);
        }

        public static void ReleasePointer()
        {
            Input.QueuePointer(false, Vector3.zero);
        }

        public static void Click(GameObject target)
        {
            // The mouse messages go straight to the target whether or not it has a collider, while
            // Unity sends OnMouseDown and the rest only to objects with a collider under the
            // pointer.
            foreach (string message in new[] { "OnMouseDown", "OnMouseUpAsButton", "OnMouseUp" })
            {
                Send(target, message, null, true);
            }
        }
        #endregion

        #region REGISTRY
        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour b)
            {
                _behaviours.Add(b);
            }
            else if (component is Collider c)
            {
                Colliders.Add(c);
            }
            else if (component is NavMeshAgent a)
            {
                _agents.Add(a);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go._activeSelf || go._destroyed)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour b && !b._awoken && !b._destroyed)
                {
                    b._awoken = true;
                    // Only Awake is sent; Unity follows each enabled behaviour's Awake with
                    // OnEnable.
                    Call(b, "Awake", null);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void AddCoroutine(Coroutine coroutine)
        {
            _coroutines.Add(coroutine);
        }

        internal static void StopInactiveCoroutines()
        {
            _coroutines.RemoveAll(c => c._owner._destroyed || !c._owner.gameObject.activeInHierarchy);
        }

        #endregion

        #region MESSAGES
        private static void CallStarted(string message)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b._started && b.IsActiveAndEnabled)
                {
                    Call(b, message, null);
                }
            }
        }

        internal static void Send(GameObject target, string message, object arg, bool enabledOnly)
        {
            foreach (Component c in target._components.ToArray())
            {
                if (c is MonoBehaviour b && !b._destroyed && (!enabledOnly || b.IsActiveAndEnabled))
                {
                    Call(b, message, arg);
                }
            }
        }

        private static void Call(MonoBehaviour target, string message, object arg)
        {
            Type type = target.GetType();
            if (!_methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                _methods[(type, message)] = method;
            }
            if (method != null)
            {
                object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
                // The return value is dropped, so a Start written as an IEnumerator runs none of
                // its body; Unity runs such a Start as a coroutine.
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
        #endregion
    }
}
