// Stand-in for the Unity engine and its UI module: plain objects, nothing rendered. RectTransform
// computes its rect from its parent, anchors and sizeDelta.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Each object keeps its own name here, so a component's name stays null; in Unity a
        /// component's name is its GameObject's.
        /// </summary>
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new();

        /// <summary>A UI object names RectTransform among its components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Except([typeof(RectTransform)])) Add((Component)Activator.CreateInstance(type));
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// Only a flag: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        /// <summary>As the engine does, a new component's Awake runs as soon as it is added.</summary>
        private Component Add(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            // Awake runs even when the GameObject is inactive; Unity defers a component's Awake
            // until its object first becomes active.
            component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        private readonly List<Transform> _children = new();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
        }

        /// <summary>
        /// Matches one direct child by exact name; Unity's Find also takes a slash-separated path
        /// through descendants.
        /// </summary>
        public Transform Find(string childName) => _children.Find(child => child.gameObject.name == childName);
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin = new(0.5f, 0.5f), anchorMax = new(0.5f, 0.5f), pivot = new(0.5f, 0.5f);
        public Vector2 sizeDelta, anchoredPosition;

        /// <summary>The parent's size spanned by the anchors, plus sizeDelta; a root's is sizeDelta.</summary>
        public Rect rect
        {
            get
            {
                Rect outer = parent is RectTransform owner ? owner.rect : default;
                return new Rect(outer.width * (anchorMax.x - anchorMin.x) + sizeDelta.x,
                    outer.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect current = rect;
            sizeDelta = axis == Axis.Horizontal
                ? new Vector2(sizeDelta.x + size - current.width, sizeDelta.y)
                : new Vector2(sizeDelta.x, sizeDelta.y + size - current.height);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float value) => (int)Math.Floor(value);
        public static float Max(float a, float b) => Math.Max(a, b);
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public bool vertical = true;
        public RectTransform viewport;

        /// <summary>Nothing scrolls by inertia here, so there is no motion to stop.</summary>
        public void StopMovement() { }
    }

    public class Button : MonoBehaviour { }

    public class Scrollbar : MonoBehaviour { }
}
