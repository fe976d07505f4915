// Stands in for the Unity engine: the UI components (UnityEngine.UI, UnityEngine.EventSystems) and the persistent
// calls that a prefab wires (UnityEngine.Events). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>A persistent call that a prefab wires: a public handler of a component, with its one argument
    /// where the handler takes one.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    /// <summary>The persistent calls that a prefab wires, run in order. Nothing wired, nothing runs.</summary>
    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void Invoke()
        {
            foreach (PersistentCall call in calls)
            {
                MethodInfo method = Handler(call.target.GetType(), call.methodName, call.argument == null ? 0 : 1);
                object[] args = call.argument == null ? new object[0]
                    : new[] { Convert.ChangeType(call.argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                method.Invoke(call.target, args);
            }
        }

        /// <summary>The public instance method of that name and parameter count, or null.</summary>
        internal static MethodInfo Handler(Type type, string name, int parameterCount)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    /// <summary>The pointer-down and pointer-up calls that the prefab wires.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent pointerDown = new UnityEvent();
        public UnityEvent pointerUp = new UnityEvent();
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : UIBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>The Image on the button's object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class ContentSizeFitter : UIBehaviour { }

    public class HorizontalLayoutGroup : UIBehaviour { }

    /// <summary>A mesh effect; nothing draws, so only a caller of ModifyMesh runs it.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount { get { return vertices.Count; } }

        public void AddVert(UIVertex v) { vertices.Add(v); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
    }
}
