// Stand-in for Unity's player loop, Time and coroutines. The host calls PlayerLoop.Frame once a
// frame with the frame's length; there is no engine behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class PlayerLoop
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frameCount;

        /// <summary>
        /// Awake once, Start once before the first Update, then Update, for each behaviour whose
        /// object is active in hierarchy, in creation order; then the coroutines whose wait is over
        /// resume, and a scene asked for during the frame loads.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;

            MonoBehaviour[] behaviours = SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.gameObject.activeInHierarchy)
                    Awake(behaviour);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy && behaviour.enabled && !behaviour.started)
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.gameObject.activeInHierarchy && behaviour.enabled && behaviour.started)
                    Call(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && Ready(coroutine))
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done);

            Input.EndFrame();
            SceneManager.LoadPending();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            if (!coroutine.done)
                coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void StopInactive()
        {
            foreach (Coroutine coroutine in coroutines)
                if (!coroutine.owner.gameObject.activeInHierarchy)
                    coroutine.done = true;
        }

        internal static void StopAll()
        {
            foreach (Coroutine coroutine in coroutines)
                coroutine.done = true;
            coroutines.Clear();
        }

        static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds _:
                    return Time.time >= coroutine.until;
                case WaitWhile wait:
                    return !wait.predicate();
                default:
                    return frameCount > coroutine.frame;
            }
        }

        static void Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                    coroutine.done = true;
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Console.WriteLine(e);
            }
            coroutine.frame = frameCount;
            // A little less than the wait, so that summed frame lengths that round low still reach it.
            if (coroutine.routine.Current is WaitForSeconds wait)
                coroutine.until = Time.time + wait.seconds - 0.0001f;
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>An exception is printed, as Unity logs it, and the frame goes on.</summary>
        static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
