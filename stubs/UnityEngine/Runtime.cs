// Stand-in for the Unity engine, which can't run here: input, time, console, scenes and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// The mouse and keys as the host sets them
    /// </summary>
    public static class Input
    {
        /// <summary>
        /// Keys held down this frame
        /// </summary>
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        /// <summary>
        /// Mouse position in pixels, (0, 0) at the bottom left
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return heldKeys.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds this frame steps the game on
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Writes to the console
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Raised by Quit; the host ends the player on it
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Stand-in only, no Unity type: the part of Unity's player that the host drives. It loads a
    /// scene through the host's layout and runs the player loop one frame at a time.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Lays out the objects of a build index in the new active scene; set by the host
        /// </summary>
        public static Action<int> layOut;

        /// <summary>
        /// Replaces the active scene, its objects and coroutines, with the scene of that build index
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            SceneManager.pending = null;
            SceneManager.active = new Scene(buildIndex);
            layOut(buildIndex);
        }

        /// <summary>
        /// A game object outside every scene, as a prefab asset is
        /// </summary>
        public static GameObject Asset(string name)
        {
            var asset = new GameObject(name);
            Object.DestroyImmediate(asset);
            return asset;
        }

        /// <summary>
        /// One frame: Awake of the behaviours not yet awake, Start, Update of the enabled ones on
        /// active objects, then the coroutines; a scene loaded during the frame comes in at its end
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            var scene = SceneManager.active;
            var behaviours = scene.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.awake))
            {
                behaviour.awake = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled && b.gameObject.scene == scene && b.gameObject.activeInHierarchy))
            {
                behaviour.Call("Update");
            }
            scene.routines.RemoveAll(routine => !routine.Step());
            if (SceneManager.pending.HasValue)
            {
                LoadScene(SceneManager.pending.Value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The loaded objects of one build index and their coroutines
    /// </summary>
    public sealed class Scene
    {
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly List<Routine> routines = new List<Routine>();

        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static int? pending;

        /// <summary>
        /// Scenes load one at a time, replacing the one before
        /// </summary>
        public static int sceneCount { get { return active == null ? 0 : 1; } }

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// The scene comes in at the end of this frame
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }
    }
}
