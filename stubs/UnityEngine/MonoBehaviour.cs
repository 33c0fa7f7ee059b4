// Stand-in for MonoBehaviour, coroutines, Time, Input and the player loop that Unity runs. The host
// drives the loop: EngineLoop.Step() runs one frame of 1/60 s (times Time.timeScale): Start,
// FixedUpdate, Update, coroutines, LateUpdate, then the destroys of that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(routine);
            m_Coroutines.Add(co);
            EngineLoop.MoveNext(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the named method; a method that is not a coroutine is simply called.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
                return null;
            }
            object result = method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null);
            IEnumerator routine = result as IEnumerator;
            return routine != null ? StartCoroutine(routine) : null;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines) co.m_Done = true;
            m_Coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator m_Routine;
        internal object m_Current;
        internal float m_Wait;
        internal int m_Frame = -1;
        internal bool m_Done;

        internal Coroutine(IEnumerator routine)
        {
            m_Routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public static class Time
    {
        public const float FrameTime = 1f / 60f;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return FrameTime * timeScale; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape,
        S,
        W,
        Z,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys, the mouse and touches as the host sets them; phases are worked out per frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_WasHeld = new HashSet<KeyCode>();
        static bool s_Mouse, s_WasMouse;
        static SortedDictionary<int, Vector2> s_Fingers = new SortedDictionary<int, Vector2>();
        static Dictionary<int, Vector2> s_LastFingers = new Dictionary<int, Vector2>();
        static Touch[] s_Touches = new Touch[0];
        static HashSet<KeyCode> s_HeldThisFrame = new HashSet<KeyCode>();
        static bool s_MouseThisFrame;

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Held.Add(key); else s_Held.Remove(key);
        }

        public static void SetMouseButton(bool down, Vector3 position)
        {
            s_Mouse = down;
            mousePosition = position;
        }

        /// <summary>Finger id goes down, or moves while down, at a screen position.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            s_Fingers[fingerId] = position;
        }

        public static void ReleaseTouch(int fingerId)
        {
            s_Fingers.Remove(fingerId);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_WasHeld.Clear();
            s_HeldThisFrame.Clear();
            s_Mouse = s_WasMouse = s_MouseThisFrame = false;
            s_Fingers.Clear();
            s_LastFingers.Clear();
            s_Touches = new Touch[0];
        }

        internal static void BeginFrame()
        {
            s_WasHeld = s_HeldThisFrame;
            s_HeldThisFrame = new HashSet<KeyCode>(s_Held);
            s_WasMouse = s_MouseThisFrame;
            s_MouseThisFrame = s_Mouse;
            List<Touch> touches = new List<Touch>();
            foreach (KeyValuePair<int, Vector2> finger in s_Fingers)
            {
                Vector2 last;
                Touch t = new Touch();
                t.fingerId = finger.Key;
                t.position = finger.Value;
                if (!s_LastFingers.TryGetValue(finger.Key, out last)) t.phase = TouchPhase.Began;
                else t.phase = last == finger.Value ? TouchPhase.Stationary : TouchPhase.Moved;
                touches.Add(t);
            }
            foreach (KeyValuePair<int, Vector2> finger in s_LastFingers)
            {
                if (s_Fingers.ContainsKey(finger.Key)) continue;
                Touch t = new Touch();
                t.fingerId = finger.Key;
                t.position = finger.Value;
                t.phase = TouchPhase.Ended;
                touches.Add(t);
            }
            s_LastFingers = new Dictionary<int, Vector2>(s_Fingers);
            s_Touches = touches.ToArray();
        }

        public static bool GetKey(KeyCode key) { return s_HeldThisFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_HeldThisFrame.Contains(key) && s_WasHeld.Contains(key); }

        /// <summary>
        /// Only button 0 is tracked; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseThisFrame; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseThisFrame && !s_WasMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_MouseThisFrame && s_WasMouse; }

        public static Touch[] touches { get { return s_Touches; } }
        public static int touchCount { get { return s_Touches.Length; } }
    }

    public static class EngineLoop
    {
        internal static List<Object> s_Destroy = new List<Object>();
        static List<Action> s_Posted = new List<Action>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>Empties the scene and resets time and input, for a new start of the game.</summary>
        public static void Reset()
        {
            GameObject.s_Roots.Clear();
            s_Destroy.Clear();
            s_Posted.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Reset();
        }

        /// <summary>The scene's root objects, for the host.</summary>
        public static GameObject[] Roots { get { return GameObject.s_Roots.ToArray(); } }

        /// <summary>Runs an action at the start of the next frame, as a plug-in's callback arrives.</summary>
        internal static void Post(Action action)
        {
            s_Posted.Add(action);
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            Action[] posted = s_Posted.ToArray();
            s_Posted.Clear();
            foreach (Action action in posted) Guard(action);

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.s_Roots.ToArray()) CollectActive(root, behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_Started && Alive(mb) && mb.enabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per Step here, just before Update; Unity runs it zero
            // or more times per frame on its own fixed timestep.
            foreach (string phase in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.m_Started && Alive(mb) && mb.enabled) Call(mb, phase);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                // A behaviour on an inactive object is never collected, so its coroutines pause
                // and go on after it is reactivated; Unity stops them when the object is
                // deactivated.
                if (!Alive(mb)) continue;
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (!co.m_Done && co.m_Frame != Time.frameCount) Advance(co);
                    if (co.m_Done) mb.m_Coroutines.Remove(co);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started && Alive(mb) && mb.enabled) Call(mb, "LateUpdate");
            }
            DestroyPending();
        }

        static bool Alive(Component c)
        {
            return !c.m_Destroyed && c.gameObject.activeInHierarchy;
        }

        static void CollectActive(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) CollectActive(child.gameObject, list);
        }

        static void Advance(Coroutine co)
        {
            object current = co.m_Current;
            if (current is WaitForSeconds)
            {
                co.m_Wait -= Time.deltaTime;
                if (co.m_Wait > 0) return;
            }
            else if (current is WWW && !((WWW)current).isDone) return;
            else if (current is Coroutine && !((Coroutine)current).m_Done) return;
            MoveNext(co);
        }

        internal static void MoveNext(Coroutine co)
        {
            co.m_Frame = Time.frameCount;
            bool more = false;
            Guard(delegate { more = co.m_Routine.MoveNext(); });
            if (!more)
            {
                co.m_Done = true;
                return;
            }
            co.m_Current = co.m_Routine.Current;
            WaitForSeconds wait = co.m_Current as WaitForSeconds;
            if (wait != null) co.m_Wait = wait.m_Seconds;
        }

        static void DestroyPending()
        {
            while (s_Destroy.Count > 0)
            {
                Object[] list = s_Destroy.ToArray();
                s_Destroy.Clear();
                foreach (Object obj in list) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyNow(c);
                go.transform.SetParentLocal(null);
                GameObject.s_Roots.Remove(go);
                go.m_Destroyed = true;
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                // Unlike Unity, no OnDisable is sent before OnDestroy here.
                if (mb != null && mb.m_Awoken) Call(mb, "OnDestroy");
                if (!(component is Transform)) component.gameObject.m_Components.Remove(component);
            }
            obj.m_Destroyed = true;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb == null || mb.m_Awoken) return;
            mb.m_Awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Awake(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (s_Methods.TryGetValue(key, out method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        method = m;
                        break;
                    }
                }
            }
            s_Methods[key] = method;
            return method;
        }

        static void Call(Component target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            // A Start that returns IEnumerator is invoked and its enumerator is dropped, so none
            // of its body runs; Unity runs such a Start as a coroutine.
            if (method != null && method.GetParameters().Length == 0)
                Guard(delegate { method.Invoke(target, null); });
        }

        internal static void CallMessage(Component target, string name, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) return;
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            Guard(delegate { method.Invoke(target, args); });
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }
    }
}
