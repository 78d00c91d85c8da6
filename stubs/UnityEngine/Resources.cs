// Stand-in for the Unity engine's Resources, TextAsset, ScriptableObject and JsonUtility: assets read from the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        #region METHODS
        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            // The bare path is tried first, so a path that already ends in .txt or .json loads
            // here, while Unity wants paths given without their extension.
            foreach (string extension in new[] { "", ".txt", ".json" })
            {
                string file = Path.Combine(Root, path + extension);
                if (File.Exists(file))
                {
                    return FromFile(file, typeof(T)) as T;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> assets = new List<T>();
            string folder = Path.Combine(Root, path);
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (FromFile(file, typeof(T)) is T asset)
                    {
                        assets.Add(asset);
                    }
                }
            }
            return assets.ToArray();
        }

        private static Object FromFile(string file, Type type)
        {
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // ScriptableObject assets load only from .json files here; Unity reads them from
                // its own serialized asset files.
                if (Path.GetExtension(file) != ".json")
                {
                    return null;
                }
                asset = (Object)JsonUtility.FromJson(File.ReadAllText(file), type);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else
            {
                return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
        #endregion
    }

    public static class JsonUtility
    {
        #region FIELDS
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } }
        };
        #endregion

        #region METHODS
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            // Unlike Unity's FromJson, which rejects types derived from UnityEngine.Object, this
            // one also fills ScriptableObject types.
            return JsonSerializer.Deserialize(json, type, _options);
        }

        private static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        property.Get = f.GetValue;
                        property.Set = f.SetValue;
                        info.Properties.Add(property);
                    }
                }
            }
            if (info.Type.GetConstructor(Type.EmptyTypes) == null)
            {
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
            }
        }
        #endregion
    }
}
