// Stand-in for the Unity engine, not the engine itself: the player loop that calls the scripts'
// messages and runs coroutines, scenes, time, touches and what prints in place of drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host calls Frame once per frame of frameTime: Start where due, FixedUpdate for each 0.02 s
    /// step come due, Update, then coroutines, then any scene switch.
    /// </summary>
    public static class PlayerLoop
    {
        public const float step = 0.02f;
        public static float frameTime = step;
        private static float _fixedTime;
        public static readonly List<GameObject> live = new List<GameObject>();

        private static readonly List<(MonoBehaviour owner, IEnumerator body, float resumeAt)> _routines =
            new List<(MonoBehaviour, IEnumerator, float)>();

        public static void Frame()
        {
            Time.time += frameTime;
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started) continue;
                script.started = true;
                if (Call(script, "Start") is IEnumerator body)
                    Resume(script, body);
            }
            Time.deltaTime = step;
            for (_fixedTime += frameTime; _fixedTime >= step; _fixedTime -= step)
                foreach (MonoBehaviour script in Scripts()) Call(script, "FixedUpdate");
            Time.deltaTime = frameTime;
            foreach (MonoBehaviour script in Scripts()) Call(script, "Update");
            foreach (var routine in _routines.ToArray())
            {
                // A routine whose script is disabled is dropped for good here. Unity keeps running
                // coroutines of a disabled script and stops them only when the object is
                // deactivated or the script is destroyed.
                bool runs = Runs(routine.owner);
                if (runs && Time.time < routine.resumeAt) continue;
                _routines.Remove(routine);
                if (runs) Resume(routine.owner, routine.body);
            }
            UnityEngine.SceneManagement.SceneManager.EndFrame();
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts()) Call(script, message, args);
        }

        // `yield return null` resumes next frame, WaitForSeconds once its time has passed.
        private static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            // Any yielded value other than WaitForSeconds, including an AsyncOperation, waits only
            // until the next frame. Unity would wait for the operation to finish.
            if (body.MoveNext())
                _routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : frameTime / 2)));
        }

        private static IEnumerable<MonoBehaviour> Scripts()
        {
            foreach (GameObject go in live.ToArray())
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour script && Runs(script))
                        yield return script;
        }

        private static bool Runs(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        internal static object Call(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        internal static void Destroy(GameObject go)
        {
            if (go == null) return;
            go.destroyed = true;
            live.Remove(go);
            foreach (Transform child in go.transform) Destroy(child.gameObject);
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour) Call(component, "OnDestroy");
            }
        }
    }

    public static class Time
    {
        internal static float time;

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) => Debug.Log($"gizmo sphere {color} at {center} radius {radius}");

        public static void DrawLine(Vector3 from, Vector3 to) => Debug.Log($"gizmo line {color} from {from} to {to}");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static string activeScene { get; private set; }

        private static string _next;
        private static AsyncOperation _loading;

        public static void LoadScene(string sceneName) => _next = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => _loading = new AsyncOperation { scene = sceneName };

        /// <summary>
        /// An async load rises by 0.3 a frame up to 0.9, then switches. A switch destroys every root
        /// object not kept by DontDestroyOnLoad, then builds the scene.
        /// </summary>
        internal static void EndFrame()
        {
            if (_loading != null && _loading.progress < 0.9f)
                _loading.progress = Math.Min(0.9f, _loading.progress + 0.3f);
            else if (_loading != null)
            {
                _loading.isDone = true;
                _next = _loading.scene;
                _loading = null;
            }
            if (_next == null) return;
            activeScene = _next;
            _next = null;
            foreach (GameObject go in PlayerLoop.live.ToArray())
                if (go.transform.parent == null && !go.kept)
                    PlayerLoop.Destroy(go);
            // A name with no registered builder throws KeyNotFoundException here, while Unity logs
            // an error and loads nothing.
            scenes[activeScene]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float _fillAmount = 1;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp(value, 0, 1);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// No UI raycasting: the host sets whether the pointer is over UI.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public bool pointerOverUI;
        public GameObject currentSelectedGameObject;

        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;

        private void Awake() => current = this;
    }
}
