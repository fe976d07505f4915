// Stands in for the Unity engine: Object (Unity's null semantics, Destroy, Instantiate, finding) and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Takes effect at the end of the frame: OnDisable, then OnDestroy, children too.</summary>
        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }

        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Prefab.Clone(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Prefab.Clone(original); }

        /// <summary>Components of type T on active objects in the scene (never on templates).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.ActiveSceneObjects())
            {
                if (go is T) found.Add((T)(Object)go);
                foreach (Component c in go.components)
                    if (c is T) found.Add((T)(Object)c);
            }
            return found.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
