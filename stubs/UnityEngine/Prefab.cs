// Stands in for the Unity engine: Resources.Load of prefabs kept as JSON, and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Loads prefab templates from JSON files and clones objects for Instantiate. Resources.Load
    /// parses a file in two passes through PrefabLoader. Build creates the object tree and its
    /// components and queues each component with its JSON values. SetFields then applies those
    /// values, resolving references by path within the prefab or by another prefab's name, and
    /// fills the fields the JSON leaves out. Prefab.Clone copies a tree while mapping each original
    /// to its copy, then copies serialized fields and points references inside the tree at the
    /// copies. Serialized decides which fields and types count in both paths and caches the field
    /// list for each type.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        /// <summary>Reads Resources/&lt;path&gt;.json beside the program once; the result is a template, not in the scene.</summary>
        public static Object Load(string path)
        {
            GameObject template;
            if (cache.TryGetValue(path, out template)) return template;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only prefabs are read: a path with no JSON file gives null, whereas Unity's
            // Resources.Load also loads textures, sounds and other assets kept under that path.
            if (!File.Exists(file)) return null;
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                PrefabLoader loader = new PrefabLoader(path);
                template = loader.Build(doc.RootElement, null);
                cache[path] = template; // before the fields, so prefabs may name each other
                loader.SetFields();
            }
            return template;
        }
    }

    /// <summary>What Unity serializes: public or [SerializeField] instance fields, not readonly or
    /// [NonSerialized], of a serializable type, from the class up to the engine's base classes.</summary>
    static class Serialized
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        public static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields;
            if (cache.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                        fields.Add(f);
            cache[type] = fields;
            return fields;
        }

        public static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return IsSerializableClass(t);
        }

        public static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        public static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
    }

    static class Prefab
    {
        /// <summary>Instantiate: a copy of the whole object with new components, serialized fields copied,
        /// references inside the copied tree pointed at the copies; the copy is a scene root named "X(Clone)".</summary>
        public static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            Engine.AddRoot(copy);
            Engine.Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.m_Active = source.m_Active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                copy.Attach(c);
                map[source.components[i]] = c;
            }
            if (parent != null) copy.transform.Attach(parent);
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized.Fields(source.GetType()))
                f.SetValue(copy, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }

    /// <summary>Builds a template from prefab JSON:
    /// {"name": "...", "active": true, "components": {"TypeName": {"field": value}}, "children": [ ... ]}.</summary>
    class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly string path;
        GameObject root;
        readonly List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();

        public PrefabLoader(string path) { this.path = path; }

        public GameObject Build(JsonElement e, Transform parent)
        {
            JsonElement value;
            string name = root == null ? Path.GetFileName(path) : "GameObject";
            GameObject go = new GameObject(e.TryGetProperty("name", out value) ? value.GetString() : name, false);
            if (root == null) root = go;
            if (e.TryGetProperty("active", out value)) go.m_Active = value.GetBoolean();
            if (parent != null) go.transform.Attach(parent);
            if (e.TryGetProperty("components", out value))
            {
                foreach (JsonProperty p in value.EnumerateObject())
                {
                    Type type = FindType(p.Name);
                    Component c = go.GetComponent(type);
                    if (c == null || c.GetType() != type) c = go.AddComponentQuietly(type);
                    pending.Add(new KeyValuePair<Component, JsonElement>(c, p.Value));
                }
            }
            if (e.TryGetProperty("children", out value))
                foreach (JsonElement child in value.EnumerateArray()) Build(child, go.transform);
            return go;
        }

        /// <summary>Second pass, once every object and component exists: the given values, then
        /// placeholders for what the game's scripts leave unset.</summary>
        public void SetFields()
        {
            foreach (KeyValuePair<Component, JsonElement> p in pending)
            {
                HashSet<string> given = SetMembers(p.Key, p.Value, p.Key.gameObject);
                if (!IsEngineType(p.Key.GetType())) FillUnset(p.Key, given, p.Key.gameObject, 0);
            }
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
        }

        static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            found = SearchLoaded(name);
            if (found == null) throw new InvalidOperationException("Prefab component type not found: " + name);
            types[name] = found;
            return found;
        }

        static Type SearchLoaded(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            return null;
        }

        /// <summary>Sets fields (or, for the engine's components, properties) by name; returns the names set.</summary>
        HashSet<string> SetMembers(object target, JsonElement values, GameObject owner)
        {
            HashSet<string> given = new HashSet<string>();
            foreach (JsonProperty p in values.EnumerateObject())
            {
                Type type = target.GetType();
                FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                PropertyInfo prop = f == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType, owner, p.Name));
                else if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType, owner, p.Name));
                else throw new InvalidOperationException(path + ": " + type.Name + " has no field " + p.Name);
                given.Add(p.Name);
            }
            return given;
        }

        object Convert(JsonElement v, Type type, GameObject owner, string field)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt32()) : Enum.Parse(type, v.GetString(), true);
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(Color)) return new Color(Num(v, "r", 0), Num(v, "g", 0), Num(v, "b", 0), Num(v, "a", 1));
            if (type == typeof(Vector3)) return new Vector3(Num(v, "x", 0), Num(v, "y", 0), Num(v, "z", 0));
            if (type == typeof(Vector2)) return new Vector2(Num(v, "x", 0), Num(v, "y", 0));
            if (type == typeof(Quaternion)) return Quaternion.Euler(Num(v, "x", 0), Num(v, "y", 0), Num(v, "z", 0));
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, field);
            if (type == typeof(UnityEvent)) return Wire(v, owner);
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray()) array.SetValue(Convert(item, type.GetElementType(), owner, field), i++);
                return array;
            }
            if (Serialized.IsList(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], owner, field));
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            FillUnset(instance, SetMembers(instance, v, owner), owner, 1);
            return instance;
        }

        /// <summary>"Method" or "Method argument", or a list of them run in order: each handler on the nearest
        /// of the object and its ancestors that has it.</summary>
        UnityEvent Wire(JsonElement v, GameObject owner)
        {
            UnityEvent e = new UnityEvent();
            foreach (JsonElement item in v.ValueKind == JsonValueKind.Array ? (IEnumerable<JsonElement>)v.EnumerateArray() : new[] { v })
            {
                PersistentCall call = new PersistentCall();
                string[] words = item.GetString().Split(' ');
                call.methodName = words[0];
                call.argument = words.Length > 1 ? words[1] : null;
                for (Transform t = owner.transform; t != null && call.target == null; t = t.parent)
                    foreach (Component c in t.gameObject.components)
                        if (UnityEvent.Handler(c.GetType(), call.methodName, words.Length - 1) != null) { call.target = c; break; }
                if (call.target == null) throw new InvalidOperationException(path + ": no handler " + item.GetString() + " for " + owner.name);
                e.calls.Add(call);
            }
            return e;
        }

        static float Num(JsonElement v, string name, float missing)
        {
            JsonElement n;
            return v.TryGetProperty(name, out n) ? n.GetSingle() : missing;
        }

        /// <summary>"Resources:Name" is another prefab, "" this prefab's root, "A/B" a descendant;
        /// a Sprite or AudioClip is a blank asset with that name.</summary>
        Object Reference(string text, Type type, string field)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip)) return Asset(type, text);
            GameObject go;
            if (text.StartsWith("Resources:")) go = (GameObject)Resources.Load(text.Substring("Resources:".Length));
            else
            {
                go = root;
                if (text != "")
                    foreach (string part in text.Split('/'))
                    {
                        Transform next = null;
                        foreach (Transform child in go.transform.children)
                            if (child.gameObject.name == part) { next = child; break; }
                        go = next == null ? null : next.gameObject;
                        if (go == null) break;
                    }
            }
            Object found = go == null ? null : type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            if (found == null) throw new InvalidOperationException(path + ": field " + field + ": no " + type.Name + " at \"" + text + "\"");
            return found;
        }

        static Object Asset(Type type, string name)
        {
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        /// <summary>Unset fields as an inspector would leave them filled: engine objects get a blank
        /// placeholder child named after the field, [Serializable] classes an instance filled the same
        /// way, arrays and lists stay empty, strings "". Fields of the game's own script types stay null.</summary>
        void FillUnset(object target, HashSet<string> given, GameObject owner, int depth)
        {
            foreach (FieldInfo f in Serialized.Fields(target.GetType()))
            {
                if (given.Contains(f.Name)) continue;
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (t == typeof(string) && value == null) f.SetValue(target, "");
                else if (t.IsArray && value == null) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (Serialized.IsList(t) && value == null) f.SetValue(target, Activator.CreateInstance(t));
                else if (typeof(Object).IsAssignableFrom(t) && value == null) f.SetValue(target, Placeholder(t, f.Name, owner));
                else if (Serialized.IsSerializableClass(t) && depth < 8)
                {
                    if (value == null) { value = Activator.CreateInstance(t, true); f.SetValue(target, value); }
                    FillUnset(value, new HashSet<string>(), owner, depth + 1);
                }
            }
        }

        static Object Placeholder(Type type, string name, GameObject owner)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip)) return Asset(type, name);
            if (!IsEngineType(type)) return null;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Graphic)) type = typeof(Text);
            if (type.IsAbstract) return null;
            GameObject go = new GameObject(name, false);
            go.transform.Attach(owner.transform);
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            if (type == typeof(Button)) go.AddComponentQuietly(typeof(Image));
            return go.AddComponentQuietly(type);
        }
    }
}
