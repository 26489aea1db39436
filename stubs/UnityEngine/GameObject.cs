// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, tags, Find and SendMessage over the
// objects of the running scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool dontDestroy;

        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), true)
        {
        }

        internal GameObject(string name, Type transformType, bool root)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            if (root) Engine.roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsLive
        {
            get { return !destroyed && !transform.root.gameObject.isAsset; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && !Engine.deferAwake && IsLive && activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(RectTransform).IsAssignableFrom(typeof(T)) || typeof(UI.Graphic).IsAssignableFrom(typeof(T)))
            {
                EnsureRectTransform();
                if (typeof(T) == typeof(RectTransform)) return (T)(Component)transform;
            }
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Engine.deferAwake && IsLive && activeInHierarchy)
            {
                Engine.Awake(mb);
            }
            return c;
        }

        void EnsureRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { go = this };
            rt.CopyFrom(old);
            components[0] = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// Calls the method of that name on every MonoBehaviour of this object, with the value when the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                Engine.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
