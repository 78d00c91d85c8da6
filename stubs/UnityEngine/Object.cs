// Stand-in for the Unity engine's Object: name, Instantiate (whole hierarchy with repointed references) and "destroyed equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        #region FIELDS
        internal bool _destroyed;
        #endregion

        #region PROPERTIES
        public virtual string name { get; set; }
        #endregion

        #region OPERATORS
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region INSTANTIATE
        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        private static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            // Anything other than a GameObject or a Component fails this cast, whereas Unity's
            // Instantiate also clones other objects such as ScriptableObjects.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component clone && !(o is Transform))
                {
                    Repoint(clone, map);
                }
            }
            Transform t = root.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
            }
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (root.activeInHierarchy)
            {
                Engine.AwakeTree(root);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            map[source] = go;
            Transform st = source.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            map[st] = go.transform;
            foreach (Component sc in source._components)
            {
                if (sc is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and leaves nested class instances shared with the original; Unity's Instantiate
                // copies serialized fields, deep-copies serializable classes and leaves other
                // fields at their initial values.
                Component cc = (Component)sc.MemberwiseClone();
                cc._awoken = false;
                cc._started = false;
                go.Attach(cc);
                map[sc] = cc;
            }
            foreach (Transform child in st._children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        private static void Repoint(Component clone, Dictionary<Object, Object> map)
        {
            for (Type type = clone.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(clone);
                    if (value is Delegate)
                    {
                        f.SetValue(clone, null);
                    }
                    else if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(clone, mapped);
                    }
                    else if (value is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        RepointList(copy, map);
                        f.SetValue(clone, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType, value);
                        RepointList(copy, map);
                        f.SetValue(clone, copy);
                    }
                }
            }
        }

        private static void RepointList(IList list, Dictionary<Object, Object> map)
        {
            if (list.Count == 0 || list is Array a && a.Rank != 1)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is Object o && map.TryGetValue(o, out Object mapped))
                {
                    list[i] = mapped;
                }
            }
        }
        #endregion
    }
}
