// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the
// serialization attributes, with Unity's null rules for destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The type argument is discarded, so AddComponent here never adds the required components that
    /// Unity adds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) { return !IsNull(obj); }

        private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.mDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object obj ? this == obj : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the bare name here, while Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { World.Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return World.Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return World.Instantiate(original, parent); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.Objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in World.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                var found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        [SerializeField] internal bool mActiveSelf = true;
        internal bool mIsAsset;

        public GameObject(string name)
        {
            this.name = name;
            transform = AttachComponent(new Transform()) as Transform;
            World.Register(this);
        }

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf || mDestroyed) return false;
                return transform.parent == null ? !mIsAsset : transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            if (!value) World.Disable(this);
            mActiveSelf = value;
            if (value) World.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in mComponents) if (c is T t && !c.mDestroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool include_inactive = false)
        {
            var list = new List<T>();
            Collect(this, list, include_inactive);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool include_inactive)
        {
            if (!include_inactive && !go.mActiveSelf) return;
            list.AddRange(go.GetComponents<T>());
            for (var i = 0; i < go.transform.childCount; ++i) Collect(go.transform.GetChild(i).gameObject, list, include_inactive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = AttachComponent((Component)Activator.CreateInstance(type, true));
            World.Wake(this);
            return component;
        }

        internal Component AttachComponent(Component component)
        {
            component.gameObject = this;
            mComponents.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool include_inactive = false) { return gameObject.GetComponentsInChildren<T>(include_inactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mEnableCalled;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (value) World.Wake(gameObject); else World.DisableOne(this);
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && !mDestroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string old_name) { } }
}
