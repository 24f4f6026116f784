// Stand-in for the Unity player loop. The host calls Engine.Frame once a frame: Start before an
// object's first Update, Update of the enabled scripts of active objects, the engine's own
// components (animators), coroutines, then the late hooks (tweens). Also Time, Debug, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Queue<Action> nextFrame = new Queue<Action>();
        /// <summary>Runs after the coroutines each frame, with the scaled delta time (tweens hook in here).</summary>
        public static event Action<float> lateFrame;
        /// <summary>Runs when the world is cleared, so other stand-ins drop their state.</summary>
        public static event Action reset;

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            while (nextFrame.Count > 0) nextFrame.Dequeue()();

            var live = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) live.AddRange(go.components);
            }
            foreach (Component c in live)
            {
                if (c.started || !(c is MonoBehaviour mb) || !mb.isActiveAndEnabled) continue;
                c.started = true;
                if (Call(c, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            // Frame sends scripts only Start and Update. Unity also sends FixedUpdate and
            // LateUpdate, which no loop in this stub calls.
            foreach (Component c in live)
            {
                if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(c, "Update", null);
            }
            foreach (Component c in live)
            {
                if (!(c is MonoBehaviour) && c.gameObject.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled)) c.Tick(Time.deltaTime);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
            lateFrame?.Invoke(Time.deltaTime);
        }

        /// <summary>Clears the world: every object, coroutine and pending load; time starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyTree();
            objects.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            UnityEngine.SceneManagement.SceneManager.ClearEvents();
            Resources.Clear();
            PlayerPrefs.Load();
            reset?.Invoke();
        }

        /// <summary>Every active object, for the host's printing of the screen.</summary>
        public static List<GameObject> ActiveObjects()
        {
            return objects.FindAll(go => go.activeInHierarchy);
        }

        /// <summary>Marks a tree as a prefab: kept out of the frame, the physics and scene loads, copied by Instantiate.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.isPrefab = true;
            root.dontDestroy = true;
            root.RefreshActive();
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's method by name, as Unity does for its messages, whatever its access.</summary>
        internal static object Call(object target, string methodName, object arg)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == methodName && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                    }
                }
                methods[(type, methodName)] = m;
            }
            if (m == null) return null;
            // An exception thrown by a script's message leaves Frame at once and skips the rest of
            // that frame. Unity logs such an exception and goes on with the other scripts.
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the queued load runs. Unity reports values in
        /// between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private float resumeAt;
        private int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (done || lastFrame == Time.frameCount) return false;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return false; }
            if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingOn is Coroutine co) return co.done;
            if (waitingOn is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Step()
        {
            lastFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                waitingOn = top.Current;
                if (waitingOn is IEnumerator nested) { stack.Push(nested); continue; }
                if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        /// <summary>
        /// Both write only to standard error. Unity sends them to its console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>The folder of the saved data; the environment variable PERSISTENT_DATA_PATH moves it.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity's path is fixed by the platform and ignores this variable. Without the
                // variable, the stub uses a folder named Program under local application data and
                // creates it on every read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
