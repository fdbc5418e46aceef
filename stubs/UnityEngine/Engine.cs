// Stand-in for the UnityEngine library: the engine's own loop, which the real engine runs unseen.
// Engine is not an engine type; the player and the tests drive the stand-in through it
// (reset, scene building, frames, mouse and keys, the scene's objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Routine> sRoutines = new List<Routine>();
        static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        static string sPendingLevel;
        internal static int sActivationCounter;
        internal static int sFrameCount;
        static TextWriter sLog;

        /// <summary>Builds the named scene: makes its objects and puts the game's scripts on them.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Where Debug writes (default Console.Out).</summary>
        public static TextWriter Log { get { return sLog ?? Console.Out; } set { sLog = value; } }

        /// <summary>The folder for PlayerPrefs and saved data: GAME_DATA_DIR, else ~/.local/share/GameData. Re-read by Reset.</summary>
        public static string DataFolder { get; private set; }

        /// <summary>Exceptions thrown by scripts (logged and swallowed, as the engine does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The object the mouse is over: what Physics.Raycast hits and what a mouse-up clicks.</summary>
        public static GameObject MouseOver { get; set; }

        public static int FrameCount { get { return sFrameCount; } }

        static Engine() { ReadDataFolder(); }

        static void ReadDataFolder()
        {
            string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "GameData");
            Directory.CreateDirectory(dir);
            DataFolder = dir;
        }

        /// <summary>Destroys everything (no messages), clears the engine's state, Time.timeScale = 1, re-reads the data folder.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects)
            {
                go.mDestroyed = true;
                foreach (Component c in go.mComponents) c.mDestroyed = true;
            }
            sObjects.Clear(); sBehaviours.Clear(); sRoutines.Clear(); sPendingDestroy.Clear();
            sPendingLevel = null; sActivationCounter = 0; sFrameCount = 0;
            Errors.Clear(); QuitRequested = false; MouseOver = null;
            Time.Reset(); Input.Reset();
            Application.loadedLevelName = "";
            Resources.ClearCache();
            ReadDataFolder();
            PlayerPrefs.Reload();
        }

        /// <summary>Scene objects alive now, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return sObjects.ToArray(); } }

        /// <summary>A number that grows each time an object becomes active: the highest is the latest activated.</summary>
        public static int ActivationOrder(GameObject go) { return go == null ? 0 : go.mActivation; }

        #region Input control

        public static void MouseDown() { Input.sDown = true; Input.sHeld = true; }
        public static void MouseUp() { Input.sUp = true; Input.sHeld = false; }
        public static void MouseDown(GameObject over) { MouseOver = over; MouseDown(); }
        public static void MouseUp(GameObject over) { MouseOver = over; MouseUp(); }
        /// <summary>Any key down for the next frame.</summary>
        public static void PressKey() { Input.sKeyDown = true; }

        #endregion

        #region Frame and scenes

        /// <summary>
        /// One frame: time advances by dt (scaled by Time.timeScale), a mouse-up clicks the object under
        /// the mouse, every active behaviour gets Start (once) and Update in creation order, coroutines go on,
        /// pending Destroys are done, then a pending LoadLevel, and the one-frame input flags are cleared.
        /// </summary>
        public static void Frame(float dt = 1f / 30f)
        {
            sFrameCount++;
            Time.Advance(dt);
            if (Input.sUp && Object.Alive(MouseOver) && MouseOver.activeInHierarchy)
                NGUIClick.Click(MouseOver);
            // Only Start and Update are sent in a frame, in creation order; LateUpdate and
            // FixedUpdate are never sent, unlike in Unity, which also promises no creation order.
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (!Runs(mb)) continue;
                if (!mb.mStarted) { mb.mStarted = true; Send(mb, "Start"); if (!Runs(mb)) continue; }
                Send(mb, "Update");
            }
            RunCoroutines();
            Object[] pending = sPendingDestroy.ToArray();
            sPendingDestroy.Clear();
            foreach (Object o in pending) if (Object.Alive(o)) DestroyNow(o, true);
            if (sPendingLevel != null)
            {
                string level = sPendingLevel;
                sPendingLevel = null;
                LoadLevelNow(level);
            }
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return Object.Alive(mb) && mb.mEnabled && mb.mAwoken && mb.mGameObject.activeInHierarchy;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene at once.</summary>
        public static void LoadLevelNow(string name)
        {
            foreach (GameObject go in sObjects.ToArray())
                if (Object.Alive(go) && go.transform.mParent == null && !go.mKeep) DestroyNow(go, true);
            Application.loadedLevelName = name;
            if (SceneBuilder != null) SceneBuilder(name);
            else Debug.LogWarning("No scene builder for " + name);
        }

        internal static void RequestLoad(string name) { sPendingLevel = name; }

        #endregion

        #region Objects and components

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
            go.mActivation = ++sActivationCounter;
        }

        internal static bool IsStandIn(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        /// <summary>Stand-in component types that GetComponent adds when missing.</summary>
        internal static bool IsAutoComponent(Type t)
        {
            return IsStandIn(t) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            var mb = c as MonoBehaviour;
            if (mb == null) return c;
            if (!go.mTemplate) sBehaviours.Add(mb);
            if (!IsStandIn(type)) FillFields(mb);
            if (!go.mTemplate && go.activeInHierarchy)
            {
                mb.mAwoken = true;
                Send(mb, "Awake");
                if (mb.mEnabled && !mb.mEnableSent && Object.Alive(mb) && go.activeInHierarchy)
                {
                    mb.mEnableSent = true;
                    Send(mb, "OnEnable");
                }
            }
            return c;
        }

        /// <summary>A game script's unassigned public fields of stand-in component types or GameObject get a child named after the field.</summary>
        static void FillFields(MonoBehaviour mb)
        {
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type ft = f.FieldType;
                if (ft != typeof(GameObject) && ft != typeof(Transform) && !IsAutoComponent(ft)) continue;
                if (Object.Alive(f.GetValue(mb) as Object)) continue;
                Transform child = mb.transform.FindChild(f.Name);
                object value = ft == typeof(GameObject) ? child.gameObject
                    : ft == typeof(Transform) ? (object)child : child.gameObject.GetComponent(ft);
                f.SetValue(mb, value);
            }
        }

        /// <summary>Runs a change of an object's active state or parent and sends the messages if it became (in)active in the hierarchy.</summary>
        internal static void ChangeActivity(GameObject go, Action change)
        {
            bool was = !go.mTemplate && go.activeInHierarchy;
            change();
            bool now = !go.mTemplate && go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            go.mActivation = ++sActivationCounter;
            foreach (Component c in go.mComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || !Object.Alive(mb)) continue;
                if (!go.activeInHierarchy) return;
                if (!mb.mAwoken) { mb.mAwoken = true; Send(mb, "Awake"); }
                if (mb.mEnabled && !mb.mEnableSent && Object.Alive(mb) && go.activeInHierarchy)
                {
                    mb.mEnableSent = true;
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
                if (Object.Alive(t) && t.mGameObject.activeInHierarchy) Activate(t.mGameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopCoroutines(mb);
                if (mb.mEnableSent) { mb.mEnableSent = false; Send(mb, "OnDisable"); }
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
                if (t.mGameObject.mActive) Deactivate(t.mGameObject);
        }

        internal static void UpdateEnabled(MonoBehaviour mb)
        {
            GameObject go = mb.mGameObject;
            if (!Object.Alive(mb) || go.mTemplate || !go.activeInHierarchy || !mb.mAwoken) return;
            if (mb.mEnabled && !mb.mEnableSent) { mb.mEnableSent = true; Send(mb, "OnEnable"); }
            else if (!mb.mEnabled && mb.mEnableSent) { mb.mEnableSent = false; Send(mb, "OnDisable"); }
        }

        internal static void QueueDestroy(Object o) { if (!sPendingDestroy.Contains(o)) sPendingDestroy.Add(o); }

        internal static void DestroyNow(Object o, bool messages)
        {
            if (o is GameObject go)
            {
                if (messages && !go.mTemplate && go.activeInHierarchy) Deactivate(go);
                if (go.mDestroyed) return;
                if (messages && !go.mTemplate) SendDestroy(go);
                if (go.mDestroyed) return;
                Transform parent = go.transform.mParent;
                if (parent != null) parent.mChildren.Remove(go.transform);
                MarkDestroyed(go);
                sObjects.RemoveAll(g => g.mDestroyed);
                sBehaviours.RemoveAll(b => b.mDestroyed);
            }
            else if (o is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
            }
            else if (o is Component c)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && messages)
                {
                    if (mb.mEnableSent) { mb.mEnableSent = false; Send(mb, "OnDisable"); }
                    if (mb.mAwoken) Send(mb, "OnDestroy");
                }
                c.mGameObject.mComponents.Remove(c);
                c.mDestroyed = true;
                if (mb != null) { sBehaviours.Remove(mb); StopCoroutines(mb); }
            }
            else o.mDestroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && Object.Alive(mb)) Send(mb, "OnDestroy");
            foreach (Transform t in go.transform.mChildren.ToArray()) SendDestroy(t.mGameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.mDestroyed = true;
            foreach (Component c in go.mComponents)
            {
                c.mDestroyed = true;
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform t in go.transform.mChildren) MarkDestroyed(t.mGameObject);
        }

        /// <summary>Copies a GameObject tree with its components; references inside the tree point to the copies.</summary>
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            if (map == null) map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<Component>();
            GameObject root = CopyObject(src, null, map, copies);
            root.name = src.name + "(Clone)";
            foreach (Component c in copies) Remap(c, map);
            if (root.activeInHierarchy) Activate(root);
            return root;
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            var go = new GameObject(src.name);
            go.mActive = src.mActive;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
            map[src] = go; map[st] = t;
            if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                // Every field is copied here, private ones included; Unity's Instantiate copies
                // only serialized fields and leaves the others at their initial values.
                var copy = (Component)c.ShallowCopy();
                copy.mGameObject = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.mAwoken = mb.mStarted = mb.mEnableSent = false;
                    sBehaviours.Add(mb);
                }
                go.mComponents.Add(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (Transform child in st.mChildren.ToArray()) CopyObject(child.mGameObject, t, map, copies);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(c) as Object;
                    Object nv;
                    if (!ReferenceEquals(v, null) && map.TryGetValue(v, out nv)) f.SetValue(c, nv);
                }
        }

        #endregion

        #region Messages

        /// <summary>A parameterless instance method of that name, private ones and base classes' included.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (sMethods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            sMethods[(type, name)] = m;
            return m;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            // A message method that returns IEnumerator is only called here, so the body of, e.g.,
            // an IEnumerator Start never runs; Unity would start it as a coroutine.
            if (m != null) Invoke(c, m);
        }

        internal static object Invoke(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        #endregion

        #region Coroutines

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public double waitUntil;
            public Coroutine waitFor;
            public int steppedFrame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.mGameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = mb };
            r.stack.Push(routine);
            sRoutines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Routine r in sRoutines.ToArray())
                if (r.owner == (object)mb) Finish(r);
        }

        static void Finish(Routine r) { r.handle.mDone = true; sRoutines.Remove(r); }

        static void Step(Routine r)
        {
            r.steppedFrame = sFrameCount;
            r.waitFor = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(r); return; }
                if (!sRoutines.Contains(r)) return;
                if (!moved) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                // Only WaitForSeconds, Coroutine and a nested IEnumerator make a routine wait. Any
                // other yielded value resumes it on the next frame, where Unity would, e.g., wait
                // on an AsyncOperation until it is done.
                if (y is WaitForSeconds w) r.waitUntil = Time.sTime + w.mSeconds;
                else if (y is Coroutine c) r.waitFor = c;
                return;
            }
            Finish(r);
        }

        static void RunCoroutines()
        {
            foreach (Routine r in sRoutines.ToArray())
            {
                if (!sRoutines.Contains(r) || r.steppedFrame == sFrameCount) continue;
                if (!Object.Alive(r.owner) || !r.owner.mGameObject.activeInHierarchy) { Finish(r); continue; }
                if (Time.sTime + 1e-6 < r.waitUntil) continue;
                if (r.waitFor != null && !r.waitFor.mDone) continue;
                Step(r);
            }
        }

        #endregion
    }
}
