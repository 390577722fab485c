// Stands in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour (identity, hierarchy of components, activation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId; // creation order
        internal bool destroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object CloneRaw()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++nextId;
            o.OnCloned();
            return o;
        }
        internal virtual void OnCloned() { }

        /// <summary>Destroys at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f) => World.ScheduleDestroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => World.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => World.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => World.Instantiate(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)World.Find(typeof(T), includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => World.Find(typeof(T), includeInactive).Cast<T>().ToArray();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>(false);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal Transform transformRef;
        /// <summary>
        /// Any string is accepted here, and CompareTag just compares strings; Unity throws when a
        /// tag not defined in the project is set and logs an error when one is passed to
        /// CompareTag.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            World.objects.Add(this);
            if (withTransform)
                Attach(new Transform());
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transformRef.parentT is null || transformRef.parentT.go.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy)
                World.ActiveChanged(this, !was);
        }

        /// <summary>Calls the named method on every MonoBehaviour here (enabled or not), at once.</summary>
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(mb => Messages.Find(mb.GetType(), methodName, value != null) != null).ToArray();
            if (receivers.Length == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            foreach (var mb in receivers)
                Messages.Send(mb, methodName, value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                mb.Activate();
            return c;
        }
        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t)
                transformRef = t;
            components.Add(c);
            World.components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                var own = GetComponent<T>();
                if (own != null)
                    return own;
            }
            foreach (var child in transformRef.children)
            {
                var found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transformRef;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                EnabledChanged();
            }
        }
        public bool isActiveAndEnabled => enabledFlag && !destroyed && go.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;

        internal override void OnCloned() => awoken = started = onEnableSent = false;

        // Awake once, then OnEnable if enabled; called when the object is (or becomes) active in the hierarchy.
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            if (enabled && !onEnableSent && !destroyed && go.activeInHierarchy)
            {
                onEnableSent = true;
                Messages.Send(this, "OnEnable");
            }
        }
        internal void Deactivate()
        {
            if (onEnableSent)
            {
                onEnableSent = false;
                Messages.Send(this, "OnDisable");
            }
        }
        internal override void EnabledChanged()
        {
            if (!awoken || !go.activeInHierarchy)
                return;
            if (enabled)
                Activate();
            else
                Deactivate();
        }
    }
}
