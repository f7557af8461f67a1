// Stand-in for the Unity engine: the player loop on simulated time. Engine is the host's handle:
// it loads a scene through sceneBuilder and runs frames, so that a 15 s wait takes no real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds the named scene; set by the host, called by Load and Application.LoadLevel.
        public static Action<string> sceneBuilder;
        public static readonly List<GameObject> roots = new List<GameObject>();

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Behaviour> starting = new List<Behaviour>();
        private static bool loading;
        private static int frame;

        private class Routine
        {
            public Behaviour owner;
            public string name;
            public IEnumerator body;
            public int readyFrame;
            public float readyTime;
            public bool done;
        }

        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray()) Object.Destroy(root);
            routines.Clear();
            starting.Clear();
        }

        // Clears every object, builds the scene, then wakes what is active in it.
        public static void Load(string scene)
        {
            Clear();
            loading = true;
            sceneBuilder(scene);
            loading = false;
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeSelf) root.Propagate(true);
            }
        }

        public static void RunFrames(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) Frame();
        }

        // Runs at least one frame, then until no coroutine is left or maxSeconds have passed.
        public static void RunUntilIdle(float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            do Frame(); while (routines.Count > 0 && Time.time < end);
        }

        private static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in starting.ToArray())
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    starting.Remove(b);
                    if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && frame >= r.readyFrame && Time.time >= r.readyTime) Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void Wake(Component c)
        {
            if (loading || !(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                starting.Add(b);
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        private static object Send(Behaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return method?.Invoke(b, null);
        }

        internal static void StartCoroutine(Behaviour owner, IEnumerator body, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return;
            }
            Routine r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(Component owner, string name)
        {
            foreach (Routine r in routines)
            {
                if (r.owner == owner && (name == null || r.name == name)) r.done = true;
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits game time.
        private static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                r.done = true;
                return;
            }
            r.readyFrame = frame + 1;
            r.readyTime = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Engine.Load(name);
        }
    }
}
