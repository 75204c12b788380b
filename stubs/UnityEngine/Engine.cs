// Stand-in for the Unity engine (not the engine): the frame loop, the life cycle of scripts, messages,
// coroutines, Invoke, destruction and Instantiate's cloning. A host drives it with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal string name;
            internal int resumeFrame;
            internal float resumeTime;
            internal AsyncOperation waitFor;
        }
        internal sealed class Call
        {
            internal MonoBehaviour owner;
            internal string name;
            internal float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int suspended;
        static GameObject hovered, pressed;

        /// <summary>Seconds of game time one frame lasts, before Time.timeScale.</summary>
        public static float FrameStep = 1f / 30f;
        public static int PendingInvokes { get { return invokes.Count; } }

        /// <summary>Runs one frame: scene loads, mouse messages, Start, Update, Invoke, coroutines,
        /// animation, audio, LateUpdate, then the destruction queued during the frame.</summary>
        public static void Step()
        {
            // A frame here calls no FixedUpdate and steps no physics, unlike Unity, which calls
            // FixedUpdate on scripts at its fixed time step.
            Time.Advance(FrameStep);
            SceneManagement.SceneManager.Progress();
            MouseMessages();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enableCalled && !b.destroyed) { b.started = true; Invoke(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enableCalled && !b.destroyed) Invoke(b, "Update");
            foreach (Call call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Invoke(call.owner, call.name);
            }
            foreach (Routine r in routines.ToList())
            {
                bool due = r.waitFor != null ? r.waitFor.isDone : Time.frameCount >= r.resumeFrame && Time.time >= r.resumeTime;
                if (due && routines.Contains(r)) Resume(r);
            }
            foreach (Component c in Live<Component>().ToList())
            {
                if (c is Animator a) a.Advance(Time.deltaTime);
                else if (c is AudioSource s) s.Advance(Time.unscaledDeltaTime);
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enableCalled && !b.destroyed) Invoke(b, "LateUpdate");
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            Input.EndFrame();
        }

        /// <summary>Editor time: calls OnValidate on the object's scripts with Application.isPlaying false.</summary>
        public static void Validate(GameObject go)
        {
            Application.isPlaying = false;
            try { foreach (Component c in go.components.ToList()) Invoke(c, "OnValidate"); }
            finally { Application.isPlaying = true; }
        }

        /// <summary>Builds objects without running their life cycle, then starts it for those active, as a
        /// scene load does once every object of the scene exists.</summary>
        public static void Build(Action build)
        {
            int before = objects.Count;
            suspended++;
            try { build(); }
            finally { suspended--; }
            if (suspended == 0)
                foreach (GameObject go in objects.Skip(before).Where(g => g.transform.parent == null).ToList())
                    if (go.activeInHierarchy) Walk(go, true, true);
        }

        /// <summary>Forgets every object, routine, input and time, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            hovered = pressed = null;
            suspended = 0;
            Time.Reset();
            Input.Reset();
            Resources.assets.Clear();
            SceneManagement.SceneManager.Reset();
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is T t && c.enableCalled) yield return t;
        }
        static List<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>().ToList(); }

        /// <summary>
        /// Only enter, exit, down, up and up-as-button are sent here; Unity also sends OnMouseOver
        /// on every frame the pointer stays over a collider and OnMouseDrag while the button is
        /// held, which this stub never does.
        /// </summary>
        static void MouseMessages()
        {
            GameObject over = Input.pointerObject;
            if (!over || !over.activeInHierarchy || over.GetComponent<Collider>() == null) over = null;
            if (over != hovered)
            {
                if (hovered) Deliver(new[] { hovered }, "OnMouseExit", null, false, SendMessageOptions.DontRequireReceiver);
                hovered = over;
                if (over) Deliver(new[] { over }, "OnMouseEnter", null, false, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonDown(0) && over)
            {
                pressed = over;
                Deliver(new[] { over }, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                GameObject was = pressed;
                pressed = null;
                Deliver(new[] { was }, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver);
                if (was == over) Deliver(new[] { was }, "OnMouseUpAsButton", null, false, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- life cycle

        static bool IsScript(Component c) { return c.GetType().Assembly != typeof(Engine).Assembly; }

        internal static void Activate(Component c)
        {
            if (suspended > 0 || c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Invoke(c, "Awake"); }
            if (c.enableCalled || (c is Behaviour b && !b.enabled) || !c.gameObject.activeInHierarchy) return;
            c.enableCalled = true;
            c.EngineEnable();
            Invoke(c, "OnEnable");
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            c.EngineDisable();
            Invoke(c, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (suspended == 0) Walk(go, active, true);
        }

        static void Walk(GameObject go, bool active, bool first)
        {
            if (!first && !go.activeSelf) return;
            foreach (Component c in go.components.OrderBy(IsScript).ToList())
            {
                if (go.activeInHierarchy != active) return;
                if (active) Activate(c); else Deactivate(c);
            }
            if (!active) routines.RemoveAll(r => r.owner.gameObject == go);
            foreach (Transform child in go.transform) Walk(child.gameObject, active, false);
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (methods.TryGetValue(key, out MethodInfo found) && (found == null || Accepts(found, arg, hasArg))) return found;
            found = null;
            for (Type t = type; found == null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                var named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
                found = named.FirstOrDefault(m => hasArg && m.GetParameters().Length == 1 && Accepts(m, arg, true))
                        ?? named.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            methods[key] = found;
            return found;
        }
        static bool Accepts(MethodInfo m, object arg, bool hasArg)
        {
            var ps = m.GetParameters();
            return ps.Length == 0 || (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)));
        }

        static bool Invoke(Component target, string name, object arg = null, bool hasArg = false)
        {
            if (!(target is MonoBehaviour)) return false;
            MethodInfo m = FindMethod(target.GetType(), name, arg, hasArg);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Deliver(IEnumerable<GameObject> targets, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (!c.destroyed) received |= Invoke(c, name, arg, hasArg);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Resume(r);
            return new Coroutine(r);
        }

        static void Resume(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.waitFor = r.body.Current as AsyncOperation;
            r.resumeFrame = Time.frameCount + 1;
            r.resumeTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        // ---- destruction

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Walk(go, false, true);
                Forget(go);
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                // Destroying a single script here leaves its coroutines in the routine list, so
                // they go on resuming each frame, whereas Unity stops a MonoBehaviour's coroutines
                // when it is destroyed.
                Deactivate(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Forget(GameObject go)
        {
            foreach (Transform child in go.transform) Forget(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            routines.RemoveAll(r => r.owner.gameObject == go);
            invokes.RemoveAll(i => i.owner.gameObject == go);
        }

        internal static void Unload()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
        }

        // ---- Instantiate: the hierarchy is cloned, then serialized fields are copied, with references
        // into the cloned hierarchy pointing at the clones.

        internal static Object Clone(Object original, Transform parent, bool placeInWorld, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            // Only game objects and components can be cloned here, and anything else throws;
            // Unity's Instantiate also clones other Objects, such as a ScriptableObject.
            if (source == null) throw new ArgumentException("Only game objects and components are cloned here.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            suspended++;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from)
                        foreach (var f in Fields(from.GetType(), typeof(Component)).Where(Serialized))
                            f.SetValue(pair.Value, Copy(f.GetValue(from), map));
                if (parent != null) clone.transform.SetParent(parent, false);
                if (placeInWorld) { clone.transform.position = position; clone.transform.rotation = rotation; }
            }
            finally { suspended--; }
            if (suspended == 0 && clone.activeInHierarchy) Walk(clone, true, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Generic types count as not serializable here, so a List<T> field is not copied to
            // the clone, although Unity serializes a List<T> of serializable elements and copies
            // it on Instantiate.
            if (t.IsGenericType || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null plain-class field stays null in the clone here, while Unity's serializer
                // keeps no null for such fields and gives the clone a new instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine") return value;
            object fresh = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in Fields(type, typeof(object)).Where(Serialized)) f.SetValue(fresh, Copy(f.GetValue(value), map));
            return fresh;
        }
    }
}
