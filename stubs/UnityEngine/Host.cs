// Stand-in for the Unity engine, not Unity: the host's part. Unity loads a scene and runs its frames;
// here the example and the tests lay out the objects in code, fill the scripts' serialized fields with
// Set, as the scene loader does, and run the frames with Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        // An empty scene at time 0, scene 0 active and no key held.
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            coroutines.Clear();
            started.Clear();
            Physics2D.contacts.Clear();
            Physics2D.ignoredLayers.Clear();
            Time.time = 0;
            Input.Hold();
            Input.NextFrame();
            Application.quitCalled = false;
            SceneManager.LoadScene(0);
        }

        // Takes the object out of the scene, as a prefab that Instantiate copies.
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            return gameObject;
        }

        public static void Set(object target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields)
                (target.GetType().GetField(field, Fields) ?? throw new MissingFieldException(target.GetType().Name, field)).SetValue(target, value);
        }

        // The components of that type on the objects that are in the scene and active.
        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>());

        // One frame of dt seconds.
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Input.NextFrame();
            Call("FixedUpdate");
            Physics2D.Step(dt);
            Call("Update");
            foreach (var coroutine in coroutines.ToList().Where(c => Time.time >= c.resumeAt)) coroutine.Resume();
            foreach (var gameObject in destroying)
            {
                objects.Remove(gameObject);
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            destroying.Clear();
        }

        // Each enabled script on an active object, Start first the first time.
        private static void Call(string message)
        {
            foreach (var script in Active<MonoBehaviour>().Where(s => s.enabled).ToList())
            {
                if (started.Add(script)) Send(script, "Start");
                Send(script, message);
            }
        }

        // Calls the script's method of that name, private ones included, if it has one.
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, Fields | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
                    return;
                }
            }
        }
    }
}
