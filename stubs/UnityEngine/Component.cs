// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the owner object, enabling, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set, which changes the owning object's
        /// tag.
        /// </summary>
        public string tag
        {
            get { return gameObject.tag; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;

        public bool enabled
        {
            get { return enabledState; }
            set
            {
                enabledState = value;
                if (gameObject != null)
                    gameObject.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledState && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Host.Invocation> invokes = new List<Host.Invocation>();

        /// <summary>
        /// Starts even when the object is inactive, unlike Unity, which refuses to start a
        /// coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Host.Invocation(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }
    }
}
