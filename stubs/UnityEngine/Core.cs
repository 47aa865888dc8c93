// Stand-in for the Unity engine (UnityEngine): the scene objects (Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour), their lifecycle, coroutines, invokes and SendMessage, and
// Engine, the frame loop the host drives in place of Unity's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        internal bool destroyed;
        HideFlags hide;

        public virtual string name { get; set; } = "";

        public HideFlags hideFlags { get => hide; set { hide = value; OnHideFlags(); } }

        internal virtual void OnHideFlags() { }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && destroyed);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed) Engine.destroyQueue.Add(obj);
        }

        static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go: return Engine.CloneTree(go, parent);
                case Texture2D tex: return tex.Copy();
                // Only GameObject and Texture2D can be copied in this stub. Unity's Instantiate
                // also accepts a component and clones the object it sits on.
                default: throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }

        // Without a parent: a scene root.
        public GameObject(string name) : this(name, null) { Engine.AddRoot(this); }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            transform = new Transform();
            Engine.Attach(transform, this);
            if (parent != null)
            {
                transform.parentT = parent;
                parent.children.Add(transform);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy => activeSelfField && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        // The old property scripts still use: get = activeSelf, set = SetActive.
        public bool active { get => activeSelf; set => SetActive(value); }

        internal bool InScene
        {
            get
            {
                var t = transform;
                while (t.parentT != null) t = t.parentT;
                return !t.gameObject.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.RefreshTree(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // A missing engine component (Text, Image, Button, ...) is added; a missing script gives null.
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            // Unity returns null for any missing component, whether it is an engine type or not.
            return Engine.IsEngineComponent(type) ? AddComponent(type) : null;
        }

        // For the host: looks without adding.
        public bool TryGetComponent<T>(out T component)
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(c, this);
            if (c is MonoBehaviour b) Engine.Refresh(b);
            return c;
        }

        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);

        public static GameObject Find(string name) => Engine.Find(name);

        internal override void OnHideFlags()
        {
            if (transform.parentT != null) return;
            if ((hideFlags & HideFlags.HideInHierarchy) != 0) Engine.roots.Remove(this);
            else Engine.AddRoot(this);
        }
    }

    public abstract class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Instantiate: engine components copy their state here.
        internal virtual void CopyFrom(Component source) { }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Position here is the parent's position plus the local position, with no rotation or
            // scale applied. Unity transforms the local position by the parent's rotation and
            // scale.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        /// <summary>
        /// This is always world up in this stub; in Unity it follows the transform's rotation.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void Translate(Vector3 translation) => localPosition += translation;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            var world = position;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            Engine.RefreshTree(gameObject);
        }

        // Path "a/b" below this transform. Scene content the host did not build appears here:
        // a missing child on the path is created (empty and active).
        public Transform Find(string n)
        {
            // Unity returns null for a missing child instead of creating one.
            var t = this;
            foreach (var part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                t = next ?? new GameObject(part, t).transform;
            }
            return t;
        }

        public Transform FindChild(string n) => Find(n);
    }

    public abstract class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b) Engine.Refresh(b);
            }
        }

        internal override void CopyFrom(Component source) => on = ((Behaviour)source).on;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        internal Engine.Life life;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvokes(this);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine() { }
    }

    /// <summary>
    /// Not a Unity API: the stand-in's own player loop, which the host drives. The host builds the
    /// scene (new GameObject, AddComponent, fields), calls Load once, then Frame / Run and Click.
    /// Time is simulated: every frame is Time.deltaTime (0.02 s) of game time.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Only these six messages are ever called. Unity also calls others, such as LateUpdate and
        /// OnDestroy.
        /// </summary>
        internal sealed class Life { internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, FixedUpdate; }

        sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal double next, rate; internal bool dead; }

        const double Eps = 1e-6, Step = 0.02;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // in add order
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<string[]> messages = new List<string[]>();
        static readonly Dictionary<Type, Life> lives = new Dictionary<Type, Life>();
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        internal static double time;
        internal static int frame;

        /// <summary>Scene roots in creation order (prefab assets and hidden objects are not listed).</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        public static bool Loaded { get; private set; }

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Fills the Inspector references of every scene object (a null public or [SerializeField]
        /// field of type GameObject or of an engine component gets a child named after the field),
        /// then runs Awake and OnEnable of every active component in the order they were added.
        /// </summary>
        public static void Load()
        {
            if (Loaded) return;
            foreach (var root in roots.ToArray()) FillFields(root);
            Loaded = true;
            foreach (var b in behaviours.ToArray()) Refresh(b);
        }

        /// <summary>
        /// One frame: time advances, queued UnitySendMessage calls run, then Start, Update and
        /// FixedUpdate, coroutines, invokes, and last the objects destroyed during the frame go.
        /// </summary>
        public static void Frame()
        {
            if (!Loaded) Load();
            frame++;
            time += Step;
            string[][] queued;
            lock (messages) { queued = messages.ToArray(); messages.Clear(); }
            foreach (var m in queued)
            {
                var go = Find(m[0]);
                if (go == null) Debug.LogError("UnitySendMessage: no active object named " + m[0]);
                else go.SendMessage(m[1], m[2]);
            }
            var bs = behaviours.ToArray();
            foreach (var b in bs)
                if (b.enabledCalled && !b.started) { b.started = true; Call(b, b.life.Start); }
            foreach (var b in bs)
                if (b.enabledCalled && b.started && b.life.Update != null) Call(b, b.life.Update);
            // FixedUpdate runs exactly once per frame, after Update. Unity runs it before Update,
            // as many times as fixed steps have passed, which can be zero.
            foreach (var b in bs)
                if (b.enabledCalled && b.started && b.life.FixedUpdate != null) Call(b, b.life.FixedUpdate);
            RunCoroutines();
            RunInvokes();
            FlushDestroyed();
        }

        /// <summary>Frames until that much simulated time has passed; at least one.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - Eps;
            do Frame(); while (time < end);
        }

        /// <summary>
        /// A tap on the object: nothing when it is not active in the hierarchy; otherwise
        /// OnPointerClick of each enabled IPointerClickHandler on it, then onClick of each enabled
        /// Button on it. True when anything ran.
        /// </summary>
        public static bool Click(GameObject go)
        {
            // Only components on go itself are tried. Unity's event system hands a click to the
            // nearest object up the parent chain that handles it.
            if (go == null || !go.activeInHierarchy) return false;
            bool ran = false;
            var data = new PointerEventData(null);
            foreach (var c in go.components.ToArray())
                if (c is IPointerClickHandler h && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                {
                    ran = true;
                    try { h.OnPointerClick(data); } catch (Exception e) { Debug.LogException(e); }
                }
            foreach (var c in go.components.ToArray())
                if (c is Button button && !c.destroyed && button.enabled)
                {
                    ran = true;
                    try { button.onClick.Invoke(); } catch (Exception e) { Debug.LogException(e); }
                }
            return ran;
        }

        internal static void QueueMessage(string objectName, string method, string text)
        {
            lock (messages) messages.Add(new[] { objectName, method, text });
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && (go.hideFlags & HideFlags.HideInHierarchy) == 0 && !roots.Contains(go)) roots.Add(go);
        }

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        internal static bool IsEngineComponent(Type t) =>
            IsEngineType(t) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Transform);

        internal static void Attach(Component c, GameObject go)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour b)
            {
                if (!lives.TryGetValue(b.GetType(), out b.life))
                {
                    var t = b.GetType();
                    lives[t] = b.life = new Life
                    {
                        Awake = Method(t, "Awake"), OnEnable = Method(t, "OnEnable"), OnDisable = Method(t, "OnDisable"),
                        Start = Method(t, "Start"), Update = Method(t, "Update"), FixedUpdate = Method(t, "FixedUpdate"),
                    };
                }
                behaviours.Add(b);
            }
        }

        // A script's own parameterless method of that name, public or not.
        static MethodInfo Method(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        // Brings a behaviour's lifecycle in line with its state: Awake once when first active in
        // the loaded scene, OnEnable / OnDisable as it becomes active and enabled or stops being so.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed) return;
            var go = b.gameObject;
            bool active = go.activeInHierarchy;
            if (Loaded && go.InScene)
            {
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, b.life.Awake);
                    active = go.activeInHierarchy;
                }
                bool on = active && b.awoken && b.enabled && !b.destroyed;
                if (on && !b.enabledCalled) { b.enabledCalled = true; Call(b, b.life.OnEnable); }
                else if (!on && b.enabledCalled) { b.enabledCalled = false; Call(b, b.life.OnDisable); }
            }
            if (!go.activeInHierarchy) StopCoroutines(b); // deactivating an object stops its coroutines
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b) Refresh(b);
            foreach (var t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        // Public or [SerializeField] instance fields, as Unity serializes them.
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && !IsEngineType(t); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static void FillFields(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (IsEngineType(c.GetType())) continue;
                foreach (var f in SerializedFields(c.GetType()))
                {
                    var ft = f.FieldType;
                    // In Unity, a reference left empty in the Inspector stays null; here it gets a
                    // child.
                    if (!(f.GetValue(c) is null) || f.IsDefined(typeof(HideInInspector))) continue;
                    if (ft != typeof(GameObject) && ft != typeof(Transform) && !IsEngineComponent(ft)) continue;
                    GameObject child = null;
                    foreach (var t in go.transform.children)
                        if (t.gameObject.name == f.Name) { child = t.gameObject; break; }
                    child ??= new GameObject(f.Name, go.transform);
                    f.SetValue(c, ft == typeof(GameObject) ? child : (object)child.GetComponent(ft));
                }
            }
            foreach (var t in go.transform.children.ToArray()) FillFields(t.gameObject);
        }

        internal static GameObject CloneTree(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component[]>();
            var copy = CopyObjects(source, parent, map, pairs);
            copy.name = source.name + "(Clone)";
            if (parent == null) copy.transform.localPosition = source.transform.position;
            foreach (var pair in pairs)
            {
                if (IsEngineType(pair[0].GetType())) { pair[1].CopyFrom(pair[0]); continue; }
                ((Behaviour)pair[1]).on = ((Behaviour)pair[0]).on;
                // Values that are not engine objects, arrays and lists included, are assigned as
                // they are. Copy and original therefore share them, and references inside them
                // still point at the original tree. Unity's Instantiate gives the copy its own
                // serialized arrays and lists.
                foreach (var f in SerializedFields(pair[0].GetType())) f.SetValue(pair[1], CopyValue(f.GetValue(pair[0]), map));
            }
            if (parent == null) AddRoot(copy);
            RefreshTree(copy); // Awake and OnEnable now when the copy is active in the loaded scene
            return copy;
        }

        static GameObject CopyObjects(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            var g = new GameObject(s.name, parent) { activeSelfField = s.activeSelfField };
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localScale = s.transform.localScale;
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(n, g);
                map[c] = n;
                pairs.Add(new[] { c, n });
            }
            foreach (var t in s.transform.children) CopyObjects(t.gameObject, g.transform, map, pairs);
            return g;
        }

        // Field values of a copied script: references into the copied tree point at the copies.
        static object CopyValue(object v, Dictionary<Object, Object> map) =>
            v is Object o && map.TryGetValue(o, out var r) ? r : v;

        internal static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
                GameObject cur = null;
                foreach (var r in roots)
                    if (parts.Length > 0 && r.activeSelf && r.name == parts[0]) { cur = r; break; }
                for (int i = 1; cur != null && i < parts.Length; i++)
                {
                    GameObject next = null;
                    foreach (var t in cur.transform.children)
                        if (t.gameObject.activeSelf && t.gameObject.name == parts[i]) { next = t.gameObject; break; }
                    cur = next;
                }
                return cur;
            }
            foreach (var r in roots)
                if (r.activeSelf && r.name == name) return r;
            foreach (var r in roots)
            {
                var found = r.activeSelf ? FindBelow(r, name) : null;
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindBelow(GameObject go, string name)
        {
            foreach (var t in go.transform.children)
            {
                var c = t.gameObject;
                if (!c.activeSelf) continue;
                if (c.name == name) return c;
                var found = FindBelow(c, name);
                if (found != null) return found;
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                // The receiver's active state is not checked here, unlike Unity, which sends no
                // message to an inactive object.
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo none = null, one = null;
                object arg = null;
                for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != methodName) continue;
                        var ps = m.GetParameters();
                        if (ps.Length == 0) none ??= m;
                        else if (ps.Length == 1 && one == null && TryConvert(value, ps[0].ParameterType, out var a)) { one = m; arg = a; }
                    }
                var chosen = value != null ? one ?? none : none ?? one;
                if (chosen == null) continue;
                received = true;
                try { chosen.Invoke(b, chosen == none ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + go.name);
        }

        // Converts an argument to a parameter type: strings are parsed (numbers, bools).
        internal static bool TryConvert(object value, Type type, out object result)
        {
            // Unity's SendMessage does not parse strings. Here "3" reaches an int parameter as 3,
            // and "1" or "true" reaches a bool parameter as true.
            result = null;
            if (value == null)
            {
                if (type.IsValueType) result = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsInstanceOfType(value)) { result = value; return true; }
            try
            {
                if (value is string s)
                {
                    s = s.Trim();
                    if (type == typeof(bool)) result = s == "1" || (s != "0" && bool.Parse(s));
                    else result = Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
                }
                else result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception) { return false; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c); // runs at once up to its first yield
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            var y = c.routine.Current;
            c.resumeFrame = frame + 1;
            c.resumeTime = 0;
            // Any other yielded value, a Coroutine included, resumes on the next frame; Unity
            // waits for a yielded Coroutine to finish.
            if (y is WaitForSeconds w) c.resumeTime = time + w.seconds;
            // null, WWW and AsyncOperation (the network is synchronous): the next frame
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (!c.done && frame >= c.resumeFrame && time >= c.resumeTime - Eps) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
                if (c.owner == owner) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, next = time + delay, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            foreach (var e in invokes)
                if (e.owner == owner) e.dead = true;
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.dead || e.owner.destroyed) { e.dead = true; continue; }
                if (time < e.next - Eps) continue;
                if (e.rate > 0) e.next += e.rate;
                else e.dead = true;
                var m = Method(e.owner.GetType(), e.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m);
            }
            invokes.RemoveAll(e => e.dead);
        }

        static void FlushDestroyed()
        {
            if (destroyQueue.Count == 0) return;
            var queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queued)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    DestroyTree(go);
                    if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                    else roots.Remove(go);
                }
                else if (o is Component c)
                {
                    // Destroying a Transform is skipped silently here; Unity refuses it with an
                    // error.
                    if (c is Transform) continue;
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            // No OnDestroy runs here; Unity calls OnDestroy on a destroyed script that had
            // awakened.
            if (c is MonoBehaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, b.life.OnDisable); }
            c.destroyed = true;
        }
    }
}
