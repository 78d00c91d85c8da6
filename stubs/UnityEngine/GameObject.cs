// Stand-in for the Unity engine's GameObject: components, active state, layer and primitives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0
    }

    public sealed class GameObject : Object
    {
        #region FIELDS
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        private readonly Transform _transform;
        #endregion

        #region CONSTRUCTORS
        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            Engine.Register(this);
        }
        #endregion

        #region PROPERTIES
        public Transform transform
        {
            get { return _transform; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Activating sends only Awake and deactivating only stops coroutines; Unity also sends
        /// OnEnable and OnDisable to the enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            _activeSelf = value;
            if (value && activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
            else if (!value)
            {
                Engine.StopInactiveCoroutines();
            }
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            Engine.Register(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T found && !c._destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(result, includeInactive);
            return result.ToArray();
        }

        private void Collect<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (c is T found && !c._destroyed)
                {
                    result.Add(found);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.Collect(result, includeInactive);
            }
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SphereCollider>();
            return go;
        }
        #endregion
    }
}
