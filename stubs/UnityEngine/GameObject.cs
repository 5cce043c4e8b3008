// Stand-in for Unity's GameObject: components, activation with Awake/OnEnable/OnDisable, tags and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(new Transform());
        }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in its tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // A live object is in the scene: not destroyed and not (inside) a prefab.
        internal bool Live
        {
            get { return !destroyed && !InPrefab; }
        }

        private bool InPrefab
        {
            get { return prefab || (transform.parent != null && transform.parent.gameObject.InPrefab); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Refresh();
        }

        /// <summary>
        /// Types named by RequireComponent are not added here, unlike Unity, which first adds any
        /// missing required components.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            if (typeof(T).Assembly != typeof(Object).Assembly)
            {
                // As Unity's serialisation, empty arrays, lists and serialisable classes instead of null.
                foreach (var f in SerializedFields(typeof(T), false))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(ft) || ft == typeof(string))
                        continue;
                    if (ft.IsArray)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsDefined(typeof(SerializableAttribute), false)))
                        f.SetValue(c, New(ft));
                }
            }
            Attach(c);
            RefreshComponent(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
                return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found);
        }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a path such as Parent/Child to
        /// look through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.Live && o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.Live && o.activeInHierarchy && o.tag == tag).ToArray();
        }

        // Runs Awake, OnEnable and OnDisable on this object and its children as their state now asks.
        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
                RefreshComponent(c);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        internal void RefreshComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed)
                return;
            bool run = Live && activeInHierarchy && !Host.loading;
            if (run && !mb.awoken)
            {
                mb.awoken = true;
                Host.Call(mb, "Awake");
            }
            if (run && mb.enabledState && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Host.Call(mb, "OnEnable");
            }
            else if (!(run && mb.enabledState) && mb.onEnabled)
            {
                mb.onEnabled = false;
                Host.Call(mb, "OnDisable");
            }
            if (!activeInHierarchy)
                mb.StopAllCoroutines();
        }

        internal void Send(string message, object arg)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.destroyed)
                    Host.Call(mb, message, arg);
            }
        }

        // The copy of this hierarchy that Instantiate makes: new objects and components, mapped in map.
        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            bool wasLoading = Host.loading;
            Host.loading = true;
            var copy = new GameObject(name) { tag = tag, active = active };
            Host.loading = wasLoading;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                DestroyComponent(c);
            destroyed = true;
            transform.parent = null;
            Host.objects.Remove(this);
        }

        internal void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Host.Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken)
                    Host.Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform))
                components.Remove(c);
        }
    }
}
