// Stands in for Unity's player loop and scene: the object registry, messages sent by name, and the host API that drives frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Messages (Awake, Start, Update, OnMouseDown, OnTriggerEnter2D, ...) found by name: the most-derived declaration, any visibility.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // Without an argument only a parameterless method matches; with one, (T) or ().
        internal static MethodInfo Find(Type type, string name, bool withArg = false)
        {
            if (cache.TryGetValue((type, name, withArg), out var m))
                return m;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= (withArg ? 1 : 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name, withArg)] = m;
        }

        // An exception is logged and the loop goes on, as in Unity. A message returning IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name, arg != null);
            if (m == null)
                return;
            var ps = m.GetParameters();
            if (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(arg))
                return; // e.g. a 3D OnTriggerEnter(Collider) never gets a Collider2D
            try
            {
                var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && b.gameObject.activeInHierarchy)
                    b.StartCoroutine(e);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        // Sent to every MonoBehaviour on the object, enabled or not (as Unity does for mouse and trigger messages).
        internal static void SendAll(GameObject go, string name, object arg = null)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed)
                    Send(mb, name, arg);
        }
    }

    // Runs posted work (async continuations) inside the loop; Send runs inline.
    internal sealed class LoopContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
        internal void Drain()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
            {
                try
                {
                    work.Item1(work.Item2);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    internal static class World
    {
        internal const double FrameSeconds = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static double time, unscaledTime;
        internal static int frame;
        internal static float timeScale = 1f;
        internal static LoopContext context = new LoopContext();
        internal static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Games");

        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        internal static readonly List<(MonoBehaviour owner, string method, double due, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
        internal static readonly List<(double due, bool unscaled, int frame, TaskCompletionSource<bool> tcs)> timers = new List<(double, bool, int, TaskCompletionSource<bool>)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D pressedCollider;

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
                return objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToArray();
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy)).ToArray();
        }

        internal static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        // Activation spreads down to children that are active themselves.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed)
                    continue;
                if (nowActive && go.activeInHierarchy)
                    mb.Activate();
                else if (!nowActive)
                {
                    mb.Deactivate();
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transformRef.children.ToArray())
                if (child.go.activeSelfFlag && !child.go.destroyed)
                    ActiveChanged(child.go, nowActive);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj)
                pendingDestroy.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    ActiveChanged(go, false);
                DestroyTree(go);
                go.transformRef.parentT?.children.Remove(go.transformRef);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    return; // Unity refuses to destroy a Transform
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transformRef.children.ToArray())
                DestroyTree(child.go);
            foreach (var c in go.components.ToArray())
                DestroyComponent(c);
            go.components.Clear();
            go.destroyed = true;
            objects.Remove(go);
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Deactivate();
                if (mb.awoken)
                    Messages.Send(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original is Component oc ? oc.go : original as GameObject;
            if (source is null)
                return (T)original.CloneRaw();
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var clone in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                Remap(clone, map);
            if (parent != null)
                root.transformRef.SetParent(parent, false);
            if (position.HasValue)
            {
                root.transformRef.position = position.Value;
                root.transformRef.rotation = rotation.Value;
            }
            if (root.activeInHierarchy)
                ActiveChanged(root, true);
            return (T)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, activeSelfFlag = src.activeSelfFlag };
            map[src] = go;
            foreach (var c in src.components)
            {
                Component copy;
                if (c is Transform t)
                    copy = new Transform { localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
                else
                    copy = (Component)c.CloneRaw();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transformRef.children)
            {
                var cc = CloneTree(child.go, map);
                cc.transformRef.parentT = go.transformRef;
                go.transformRef.children.Add(cc.transformRef);
            }
            return go;
        }
        // References into the cloned hierarchy point at the clones; lists and arrays get their own copies.
        static void Remap(Component clone, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var r) ? r : v;
            for (var t = clone.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var v = f.GetValue(clone);
                    if (v is Array arr)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            copy.SetValue(Map(copy.GetValue(i)), i);
                        f.SetValue(clone, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var item in list)
                            copy.Add(Map(item));
                        f.SetValue(clone, copy);
                    }
                    else if (v is Object)
                        f.SetValue(clone, Map(v));
                }
            }
        }

        static bool Live(Collider2D c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        // Topmost live 2D collider under the point: highest sortingOrder, then smallest z, then latest created.
        static Collider2D HitTest(Vector2 p)
        {
            // Ranking by SpriteRenderer sortingOrder is this stub's own rule; Unity picks OnMouse
            // targets with a physics ray from the camera, ranked by depth, and does not look at
            // sortingOrder.
            return components.OfType<Collider2D>().Where(c => Live(c) && c.OverlapPoint(p))
                .OrderByDescending(c => c.go.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0)
                .ThenBy(c => c.transform.position.z).ThenByDescending(c => c.id).FirstOrDefault();
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag, OnMouseUpAsButton and OnMouseUp are sent here; Unity also
        /// sends OnMouseEnter, OnMouseOver and OnMouseExit as the pointer moves over colliders.
        /// </summary>
        internal static void MouseEvents()
        {
            if (InputState.mouseDown)
            {
                pressedCollider = HitTest(InputState.pointerWorld);
                if (pressedCollider != null)
                    Messages.SendAll(pressedCollider.go, "OnMouseDown");
            }
            else if (InputState.mouseHeld && pressedCollider != null)
                Messages.SendAll(pressedCollider.go, "OnMouseDrag");
            if (InputState.mouseUp)
            {
                var pressed = pressedCollider;
                pressedCollider = null;
                if (pressed != null)
                {
                    // As in Unity, a release over the pressed collider sends OnMouseUpAsButton before OnMouseUp.
                    if (pressed == HitTest(InputState.pointerWorld))
                        Messages.SendAll(pressed.go, "OnMouseUpAsButton");
                    Messages.SendAll(pressed.go, "OnMouseUp");
                }
            }
        }

        // Every pair of live 2D colliders on different objects whose bounds overlap; both sides get the other collider.
        internal static void Triggers()
        {
            // Unity sends trigger messages only when at least one collider is a trigger and a
            // Rigidbody2D takes part, and it tests the real shapes during physics steps; here any
            // two live colliders whose bounds overlap get them, once per frame.
            var live = components.OfType<Collider2D>().Where(Live).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (live[i].go != live[j].go && Collider2D.Overlap(live[i].bounds, live[j].bounds))
                        now.Add((live[i], live[j]));
            var before = touching;
            touching = now;
            foreach (var (a, b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Pair(a, b, message);
            }
            foreach (var (a, b) in before)
                if (!now.Contains((a, b)))
                    Pair(a, b, "OnTriggerExit2D");
        }
        static void Pair(Collider2D a, Collider2D b, string message)
        {
            if (!a.go.destroyed)
                Messages.SendAll(a.go, message, b);
            if (!b.go.destroyed)
                Messages.SendAll(b.go, message, a);
        }

        internal static void StartNew()
        {
            foreach (var mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        internal static void UpdateAll()
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && Messages.Find(mb.GetType(), "Update") != null)
                    Messages.Send(mb, "Update");
        }

        internal static void RunAsync()
        {
            foreach (var t in timers.ToArray())
            {
                if (t.frame < frame && (t.unscaled ? unscaledTime : time) + 1e-6 >= t.due)
                {
                    timers.Remove(t);
                    t.tcs.TrySetResult(true);
                }
            }
            context.Drain();
        }

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.frame < frame && time + 1e-6 >= inv.due)
                {
                    invokes.Remove(inv);
                    if (!inv.owner.destroyed)
                        Messages.Send(inv.owner, inv.method);
                }
            }
        }

        internal static void AdvanceDirectors()
        {
            foreach (var d in components.OfType<Playables.PlayableDirector>().ToArray())
                if (d.isActiveAndEnabled)
                    d.Advance(FrameSeconds * timeScale);
        }

        internal static void ProcessDestroy()
        {
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.due <= time + 1e-6)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.obj);
                }
            }
        }

        internal static void Reset()
        {
            // The scene unloads: OnDisable and OnDestroy go out, as when Unity leaves a scene.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    mb.Deactivate();
                    if (mb.awoken)
                        Messages.Send(mb, "OnDestroy");
                }
            foreach (var c in components)
                c.destroyed = true;
            foreach (var g in objects)
                g.destroyed = true;
            components.Clear();
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            timers.Clear();
            touching.Clear();
            pressedCollider = null;
            Coroutine.running.Clear();
            InputState.Clear();
            time = unscaledTime = 0;
            frame = 0;
            timeScale = 1f;
            context = new LoopContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>What the start program and the tests drive: frames, pointer, keys.</summary>
    public static class Host
    {
        public static string PersistentDataPath { get => World.persistentDataPath; set => World.persistentDataPath = value; }

        /// <summary>What a player would see or hear happen: a timeline jump, a sound, an animation trigger.</summary>
        public static event Action<string> Noticed;
        internal static void Notice(string what) => Noticed?.Invoke(what);

        /// <summary>Destroys every object at once (no messages), zeroes time, clears input, queues, timers and coroutines, installs the loop's SynchronizationContext.</summary>
        public static void Reset() => World.Reset();

        // One frame, in an order close to Unity's:
        // input -> OnMouse* -> trigger messages -> Start for new components -> Update -> coroutines (null, WaitForSeconds)
        // -> UniTask timers and posted async continuations -> Invoke timers -> PlayableDirectors advance and fire markers
        // -> end of frame (WaitForEndOfFrame) -> deferred Destroy; then time += 0.02 * timeScale.
        public static void Step()
        {
            if (SynchronizationContext.Current != World.context)
                SynchronizationContext.SetSynchronizationContext(World.context);
            InputState.Latch();
            World.MouseEvents();
            World.Triggers();
            World.StartNew();
            // Only Start and Update are sent here; Unity's loop also sends FixedUpdate and
            // LateUpdate, which no step of this stub calls.
            World.UpdateAll();
            Coroutine.ResumeFrame();
            World.RunAsync();
            World.RunInvokes();
            World.AdvanceDirectors();
            Coroutine.ResumeEndOfFrame();
            World.ProcessDestroy();
            // Time advances a fixed 0.02 seconds, scaled by timeScale, per Step whatever the real
            // elapsed time, whereas in Unity it follows the real frame duration; Host.Run(1f) is
            // therefore exactly round(1 / 0.02) = 50 frames here.
            World.time += World.FrameSeconds * World.timeScale;
            World.unscaledTime += World.FrameSeconds;
            World.frame++;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / World.FrameSeconds); i > 0; i--)
                Step();
        }

        /// <summary>Steps until done() holds (checked before each frame) or maxSeconds of frames have run; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (int i = (int)Math.Round(maxSeconds / World.FrameSeconds); i > 0 && !done(); i--)
                Step();
            return done();
        }

        public static void PointerDown(Vector2 world)
        {
            PointerMove(world);
            InputState.downQueued = true;
        }
        public static void PointerMove(Vector2 world)
        {
            InputState.pointerWorld = world;
            var screen = Camera.main.WorldToScreenPoint(world);
            InputState.mousePosition = new Vector3(screen.x, screen.y, 0f); // z is 0, as in Unity
        }
        public static void PointerUp() => InputState.upQueued = true;
        public static void Tap(Vector2 world)
        {
            PointerDown(world);
            Step();
            PointerUp();
            Step();
        }

        /// <summary>GetKeyDown/GetKey are true in the next frame only.</summary>
        public static void PressKey(KeyCode key) => InputState.pressed.Add(key);
        public static void HoldKey(KeyCode key, bool down)
        {
            if (down)
                InputState.holding.Add(key);
            else
                InputState.holding.Remove(key);
        }
        /// <summary>Input.GetAxis(name) returns value until changed.</summary>
        public static void SetAxis(string name, float value) => InputState.axes[name] = value;
    }
}
