// Stand-in for the Unity player (not Unity API): the driver that loads scenes, runs the frame loop and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        // Scene builders by name: each builds its scene and returns the game's start component.
        public static readonly Dictionary<string, Func<MonoBehaviour>> Scenes = new Dictionary<string, Func<MonoBehaviour>>();

        public static int Exceptions { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static string sceneToLoad;
        private static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject pressed, hovered;

        internal sealed class Invocation
        {
            internal readonly string method;
            internal float at;
            internal readonly float repeat;

            internal Invocation(string method, float at, float repeat)
            {
                this.method = method;
                this.at = at;
                this.repeat = repeat;
            }
        }

        public static void Reset(int seed = 0)
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            DG.Tweening.DOTween.KillAll(false);
            Physics2D.Clear();
            Input.Clear();
            Time.time = 0;
            Exceptions = 0;
            pressed = hovered = null;
            sceneToLoad = null;
            Random.InitState(seed);
        }

        // Builds the named scene as Unity loads one: all objects first, then Awake and OnEnable.
        public static MonoBehaviour Load(string scene)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
                go.DestroyNow();
            DG.Tweening.DOTween.KillAll(false);
            pressed = hovered = null;
            loading = true;
            MonoBehaviour start;
            try
            {
                start = Scenes[scene]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
                go.Refresh();
            return start;
        }

        // Takes an object out of the scene: it gets no messages and Find does not see it.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static void Press(KeyCode key) { Input.Change(key.ToString(), true); }
        public static void Release(KeyCode key) { Input.Change(key.ToString(), false); }
        public static void PressButton(string name) { Input.Change(name, true); }
        public static void ReleaseButton(string name) { Input.Change(name, false); }
        public static void MouseDown(int button = 0) { Input.Change("mouse" + button, true); }
        public static void MouseUp(int button = 0) { Input.Change("mouse" + button, false); }

        public static void MouseTo(Vector3 position)
        {
            Input.mousePosition = position;
        }

        // A click as a player makes it: on a UI Button its onClick, else the pointer pressed and released on the object.
        public static void Click(GameObject go)
        {
            var button = go.GetComponent<UI.Button>();
            if (button != null)
            {
                // The onClick listeners are called directly, without checking whether the button
                // is interactable or its object active; in Unity a pointer click on a
                // non-interactable Button fires nothing.
                button.onClick.Invoke();
                Step(FrameTime);
                return;
            }
            Collider2D collider = go.GetComponent<Collider2D>();
            MouseTo(collider != null ? (Vector3)collider.WorldCenter : go.transform.position);
            MouseDown();
            Step(FrameTime);
            MouseUp();
            Step(FrameTime);
        }

        // Runs the game for the given time, one 0.02 s frame at a time (at least one frame).
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        private static void Frame()
        {
            Time.time += FrameTime;
            Input.NextFrame();
            Mouse();
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            Broadcast("FixedUpdate");
            Physics2D.Simulate(FrameTime);
            Broadcast("Update");
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToList())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.Ready(false))
                        co.Resume();
                }
            }
            // As in Unity, Invoke and InvokeRepeating go on while their object is inactive or the script disabled.
            foreach (MonoBehaviour mb in objects.Where(o => o.Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!mb.destroyed)
                    RunInvokes(mb);
            }
            DG.Tweening.DOTween.Tick(FrameTime);
            Broadcast("LateUpdate");
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToList())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.Ready(true))
                        co.Resume();
                }
            }
            foreach (var item in destroyQueue.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                destroyQueue.Remove(item);
                if (Object.IsNull(item.target))
                    continue;
                if (item.target is GameObject go)
                    go.DestroyNow();
                else if (item.target is Component c)
                    c.gameObject.DestroyComponent(c);
            }
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        private static void RunInvokes(MonoBehaviour mb)
        {
            foreach (Invocation inv in mb.invokes.ToArray())
            {
                if (inv.at > Time.time + 0.0001f || !mb.invokes.Contains(inv))
                    continue;
                if (inv.repeat > 0)
                    inv.at += inv.repeat;
                else
                    mb.invokes.Remove(inv);
                Call(mb, inv.method);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live<MonoBehaviour>().Where(b => b.enabledState);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToList())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled)
                    Call(mb, message);
            }
        }

        private static void Mouse()
        {
            // The pointer position is taken as a world point, with no camera projection; in Unity,
            // Input.mousePosition is in screen pixels and OnMouse messages come from a camera ray.
            Vector2 point = Input.mousePosition;
            GameObject over = Live<Collider2D>()
                .Where(c => c.enabled && c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z)
                .ThenBy(c => (c.WorldCenter - point).magnitude)
                .Select(c => c.gameObject)
                .FirstOrDefault();
            if (over != hovered)
            {
                if (hovered != null)
                    hovered.Send("OnMouseExit", null);
                hovered = over;
                if (over != null)
                    over.Send("OnMouseEnter", null);
            }
            if (Input.GetMouseButtonDown(0) && over != null)
            {
                pressed = over;
                over.Send("OnMouseDown", null);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                GameObject target = pressed;
                pressed = null;
                target.Send("OnMouseUp", null);
                if (over == target)
                    target.Send("OnMouseUpAsButton", null);
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Live || !go.activeInHierarchy)
                    continue;
                foreach (T c in go.components.OfType<T>().ToArray())
                    yield return c;
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
                destroyQueue.Add((obj, Time.time + delay));
        }

        // Calls a message or Invoke target by name, public or private, as Unity does; exceptions are logged.
        internal static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                m = null;
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1 && !x.IsGenericMethod
                            && (x.ReturnType == typeof(void) || x.ReturnType == typeof(System.Collections.IEnumerator)));
                }
                methods[(type, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                object result = m.Invoke(mb, args);
                if (result is System.Collections.IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException)
            {
                // A method of that name whose parameter does not take this message's argument is not a message.
            }
        }
    }
}
