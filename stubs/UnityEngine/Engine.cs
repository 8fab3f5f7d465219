// Stand-in for the Unity engine's scene and player loop, which can't run here; not part of Unity's API.
// The host (the example or a test) puts each level's builder in Levels, loads a level and runs the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builders of the levels' scenes, by level number.</summary>
        public static List<Action> Levels = new List<Action>();
        public static bool HasQuit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static bool loading;
        static List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float pendingSteps;

        internal static void Load(int level)
        {
            foreach (GameObject gameObject in objects.ToList())
                Object.Destroy(gameObject);
            routines.Clear();
            Application.loadedLevel = level;
            Time.levelStart = Time.time;
            loading = true;
            Levels[level]();
            loading = false;
            foreach (Component component in components.ToList())
                if (component.gameObject.activeSelf && !component.destroyed)
                    component.Wake();
        }

        /// <summary>Runs the loop for the given real time, timeScale fixed steps to each fixedDeltaTime of it.</summary>
        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.fixedDeltaTime); frame > 0 && !HasQuit; frame--)
                for (pendingSteps += Time.timeScale; pendingSteps >= 1 && !HasQuit; pendingSteps--)
                    Step();
        }

        static void Step()
        {
            Time.time += Time.fixedDeltaTime;
            foreach (Behaviour behaviour in Live<Behaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (Behaviour behaviour in Live<Behaviour>())
                if (!behaviour.destroyed && behaviour.enabled)
                    behaviour.Call("FixedUpdate");
            foreach (NavMeshAgent agent in Live<NavMeshAgent>())
                agent.Move();
            var due = routines.Where(r => r.at <= Time.time + 0.001f).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var routine in due)
                if (!routine.owner.destroyed)
                    Resume(routine.owner, routine.body);
        }

        static List<T> Live<T>() where T : Behaviour
        {
            return components.OfType<T>().Where(b => b.awoken && b.enabled && b.gameObject.activeSelf).ToList();
        }

        /// <summary>Runs a coroutine up to its next yield and keeps it until that wait is over.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0f)));
        }
    }
}
