// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// transforms, behaviours, attributes, Time, Debug and Input. StandIn.Engine steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = _a is null || _a.destroyed;
            bool bNull = _b is null || _b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        public static implicit operator bool(Object _o) => _o != null;
        public override bool Equals(object _other) => _other is Object o ? this == o : _other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name here, whereas Unity's ToString adds the object's type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object
            => Engine.Instantiate(_original, _position, _rotation, _parent);

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
            => Engine.Instantiate(_original, _position, _rotation, null);

        public static void Destroy(Object _obj, float _t = 0f) => Engine.Destroy(_obj, _t);

        public static void DontDestroyOnLoad(Object _target)
        {
            var go = _target as GameObject ?? ((Component)_target).gameObject;
            go.transform.root.gameObject.scene = Engine.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object
            => Engine.Components.OfType<T>().FirstOrDefault(c => ((Component)(Object)c).gameObject.Live && ((Component)(Object)c).gameObject.activeInHierarchy);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template;
        internal string scene;
        internal bool active = true;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string _name = "GameObject") : this(_name, null)
        {
        }

        internal GameObject(string _name, Transform _parent)
        {
            name = _name;
            template = _parent != null && _parent.gameObject.template;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            transform.SetParent(_parent);
            scene = _parent != null ? _parent.gameObject.scene : Engine.BuildingScene ?? Engine.ActiveScene;
            Engine.Objects.Add(this);
        }

        internal bool Live => !template && !destroyed;

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value)
        {
            active = _value;
            if (_value)
            {
                Engine.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (Live && Engine.BuildingScene == null)
            {
                Engine.Wake(this);
            }
            return component;
        }

        internal void Attach(Component _component)
        {
            _component.gameObject = this;
            components.Add(_component);
            Engine.Components.Add(_component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject _go, List<T> _found)
        {
            // The object's own components are collected even when it is inactive, and children are
            // judged by activeSelf alone, whereas Unity's default overloads return components only
            // from game objects that are active in the hierarchy.
            _found.AddRange(_go.components.OfType<T>());
            foreach (var child in _go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, _found);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            // Walks every ancestor whether active or not, while Unity's default
            // GetComponentInParent skips inactive game objects.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal bool awoken;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Engine.Resume(this, _routine);
            return new Coroutine();
        }

        public void Invoke(string _methodName, float _time) => Engine.Invokes.Add((this, _methodName, Time.time + _time));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        [SerializeField]
        public Vector3 localPosition;
        [SerializeField]
        public Quaternion localRotation = Quaternion.identity;
        [SerializeField]
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int _index) => children[_index];

        /// <summary>
        /// localPosition, localRotation and localScale are kept, so the world pose follows the new
        /// parent here, whereas Unity's SetParent keeps the world position, rotation and scale by
        /// default.
        /// </summary>
        public void SetParent(Transform _parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = _parent;
            _parent?.children.Add(this);
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                var s = parentTransform.lossyScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform _target) => LookAt(_target.position);

        public void LookAt(Vector3 _worldPosition)
        {
            var direction = _worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public void Rotate(float _x, float _y, float _z) => localRotation = localRotation * Quaternion.Euler(_x, _y, _z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float _min, float _max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string _itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object _message) => Console.WriteLine(_message);
        public static void LogWarning(object _message) => Console.WriteLine("Warning: " + _message);
        public static void LogError(object _message) => Console.WriteLine("Error: " + _message);

        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawLine(Vector3 _start, Vector3 _end, Color _color, float _duration)
        {
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        internal static readonly HashSet<string> down = new HashSet<string>();

        /// <summary>
        /// An axis or button name that was never set gives 0 here, and so false from GetButton,
        /// whereas Unity throws an ArgumentException for a name not set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string _axisName) => values.TryGetValue(_axisName, out var v) ? v : 0f;
        public static bool GetButton(string _buttonName) => GetAxisRaw(_buttonName) != 0f;
        public static bool GetButtonDown(string _buttonName) => down.Contains(_buttonName);
    }
}
