// Stand-in for the Unity engine, not Unity: time, scenes, the application, and the drawing and sound
// types, which only record their state: nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static bool quitCalled { get; internal set; }
        public static void Quit() => quitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Animations
{
    // The scripts name this namespace and use nothing in it; a type keeps it in the assembly.
    internal static class Namespace { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
        public int handle;
    }

    // Makes a scene the active one, with a new handle at each load; nothing is loaded, since the scenes
    // are not written.
    public static class SceneManager
    {
        private static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => active = new Scene { buildIndex = sceneBuildIndex, handle = active.handle + 1 };
        public static void LoadScene(string sceneName) => active = new Scene { buildIndex = -1, name = sceneName, handle = active.handle + 1 };
    }
}
