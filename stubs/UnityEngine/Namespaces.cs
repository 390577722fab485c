// Stands in for the smaller Unity namespaces the games import: UI, EventSystems, Events, Serialization, Unity.Mathematics, AOT, and the import-only ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The first live EventSystem, or null when the scene has none.</summary>
        public static EventSystem current => World.components.OfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled);
        public bool sendNavigationEvents { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace Unity.Mathematics
{
#pragma warning disable CS8981 // the package's own lower-case name
    /// <summary>Only what the games use: identity, and the conversions to and from UnityEngine.Quaternion.</summary>
    public readonly struct quaternion
    {
        readonly UnityEngine.Quaternion q;
        quaternion(UnityEngine.Quaternion q) { this.q = q; }
        public static readonly quaternion identity = new quaternion(UnityEngine.Quaternion.identity);
        public static implicit operator UnityEngine.Quaternion(quaternion v) => v.q;
        public static implicit operator quaternion(UnityEngine.Quaternion v) => new quaternion(v);
    }
#pragma warning restore CS8981
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public readonly string oldName;
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

// Imported by the games but nothing in them is used; `using X;` across assemblies needs X to hold a type.
namespace UnityEngine.SceneManagement { internal static class ImportOnly { } }
namespace UnityEngine.Timeline { internal static class ImportOnly { } }
namespace UnityEngine.AddressableAssets { internal static class ImportOnly { } }
namespace UnityEngine.Networking { internal static class ImportOnly { } }
