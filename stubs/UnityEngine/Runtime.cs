// Stand-in for Unity's coroutines and yield instructions, Time, Input, Screen, Camera, Application, Debug, Random and the
// serialization attributes (Unity engine). Time and input advance only with the frames the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < waitUntil; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            switch (routine.Current)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            done = !routine.MoveNext();
            if (!done && routine.Current is WaitForSeconds wait)
            {
                resumeAt = Time.time + wait.seconds;
            }
        }
    }

    public static class Time
    {
        static double scaledTime;
        static double realTime;

        public static float time
        {
            get { return Tick(scaledTime); }
        }

        public static float realtimeSinceStartup
        {
            get { return Tick(realTime); }
        }

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// The clocks read in steps of 1/1024 s, which a float holds exactly, so a span of whole seconds reads exactly.
        /// </summary>
        static float Tick(double seconds)
        {
            return (float)(Math.Round(seconds * 1024) / 1024);
        }

        internal static void Advance(double frame)
        {
            unscaledDeltaTime = (float)frame;
            deltaTime = (float)(frame * timeScale);
            scaledTime += frame * timeScale;
            realTime += frame;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>
    /// The host feeds touches and keys for the next frame, and the mouse button state until it changes.
    /// </summary>
    public static class Input
    {
        static Touch[] frameTouches = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld;
        static bool mouseWasHeld;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        /// <summary>
        /// Only button 0 is ever held in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseHeld && !mouseWasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mouseHeld && mouseWasHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Always false in this stub; Unity's is true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static void SetTouches(params Touch[] touches)
        {
            frameTouches = touches;
        }

        public static void SetMouse(bool held, Vector3 position)
        {
            mouseHeld = held;
            mousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            frameTouches = new Touch[0];
            keysDown.Clear();
            mouseWasHeld = mouseHeld;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    /// <summary>
    /// An orthographic camera: the screen's height spans twice orthographicSize world units around its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                return Engine.ActiveObjects().Where(go => go.CompareTag("MainCamera"))
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) / pixelsPerUnit,
                centre.y + (position.y - Screen.height / 2f) / pixelsPerUnit, position.z);
        }
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin-data");

        /// <summary>
        /// Always Android in this stub, whatever machine runs it; Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Set by the host; the saved prefs are read again from the new folder.
        /// </summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            // Unity's persistentDataPath is read-only; this stub adds a setter.
            set
            {
                dataPath = value;
                System.IO.Directory.CreateDirectory(value);
                PlayerPrefs.Unload();
            }
        }
    }

    /// <summary>
    /// The game's log goes to standard error, apart from what the game shows on screen.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Unity's Random uses its own generator, so a seed given to InitState yields
        /// System.Random's sequence here, not Unity's numbers.
        /// </summary>
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
