// Stand-in for the parts of the Unity engine that the Evledex scripts call: not Unity itself.
// It runs their components and coroutines on frames that the program drives with MonoBehaviour.RunFrame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Does nothing in this stub, which has no scenes, while Unity keeps the object alive when
        /// a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> mGameObjects = new List<GameObject>();
        internal List<MonoBehaviour> mComponents = new List<MonoBehaviour>();
        public string name;

        public GameObject()
        {
            mGameObjects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            // Only Awake runs here, while Unity also calls OnEnable at once and Start before the
            // component's first frame.
            component.Call("Awake", new object[0]);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        private class Routine
        {
            public MonoBehaviour mOwner;
            public string mName;
            public IEnumerator mBody;
            public float mResumeAt;
        }

        private static List<Routine> mRoutines = new List<Routine>();
        public GameObject gameObject;

        // Calls this component's method of that name, public or not, where it has one.
        internal object Call(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method != null ? method.Invoke(this, args) : null;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Start(routine, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            Start((IEnumerator)Call(methodName, new object[] { value }), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            mRoutines.RemoveAll(r => r.mOwner == this && r.mName == methodName);
        }

        private void Start(IEnumerator body, string name)
        {
            Routine routine = new Routine { mOwner = this, mName = name, mBody = body };
            mRoutines.Add(routine);
            Step(routine);
        }

        // Resumes the routine up to its next yield; a routine stopped meanwhile is not resumed again.
        private static void Step(Routine routine)
        {
            if (!routine.mBody.MoveNext())
            {
                mRoutines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.mBody.Current as WaitForSeconds;
            // Waits here count real time, while Unity's WaitForSeconds counts scaled game time.
            routine.mResumeAt = Time.realtimeSinceStartup + (wait != null ? wait.mSeconds : 0);
        }

        // One frame: resumes each routine whose wait is over.
        public static void RunFrame()
        {
            foreach (Routine routine in mRoutines.ToArray())
            {
                if (mRoutines.Contains(routine) && Time.realtimeSinceStartup >= routine.mResumeAt)
                {
                    Step(routine);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        private static Stopwatch mClock = Stopwatch.StartNew();

        public static float realtimeSinceStartup
        {
            get { return (float)mClock.Elapsed.TotalSeconds; }
        }
    }

    public static class Random
    {
        public static float Range(float min, float max)
        {
            // The result here always stays below max, while Unity's float Range can return max
            // itself.
            return min + (float)System.Random.Shared.NextDouble() * (max - min);
        }
    }

    // Kept in a file beside the program, as a phone keeps them between starts.
    public static class PlayerPrefs
    {
        private static string mPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> mValues = File.Exists(mPath)
            ? File.ReadAllLines(mPath).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return mValues.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            mValues[key] = value;
            // Each set rewrites the whole file at once, while Unity saves on PlayerPrefs.Save or
            // when the app quits.
            File.WriteAllLines(mPath, mValues.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] mTouches = new Touch[0];

        // Puts in the touches of this frame, in the phone's place.
        public static void SetTouches(params Touch[] touches)
        {
            mTouches = touches;
        }

        public static int touchCount
        {
            get { return mTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return mTouches[index];
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }
    }

    // Finds the Java-side stand-in of that class name in this assembly.
    public class AndroidJavaClass : AndroidJavaObject
    {
        private Type mClass;

        public AndroidJavaClass(string className)
        {
            mClass = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (mClass == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            foreach (MethodInfo method in mClass.GetMethods(BindingFlags.Static | BindingFlags.Public))
            {
                // Overloads are picked by name and argument count only, while Unity matches the
                // Java signature built from the argument types.
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    return (T)method.Invoke(null, args);
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)mClass.GetField(fieldName).GetValue(null);
        }
    }
}
