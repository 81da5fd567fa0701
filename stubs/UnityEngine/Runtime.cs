// Stand-in for the game engine's runtime services (UnityEngine), written from what src/ calls: time,
// input, logging, the platform, assets under Resources and asynchronous operations.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Host.deltaTime; } }
        public static float time { get { return (float)Host.time; } }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    /// <summary>Plain camera: a screen point is the same world point.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>The editor's drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>This machine's desktop platform, never Android.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                    : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    /// <summary>A Java class: there is a Java side only on Android, which this machine never is.</summary>
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException(className + "." + methodName + ": there is a Java side only on Android");
        }
    }

    public static class Resources
    {
        /// <summary>The asset that the host part put under <paramref name="path"/>, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return Host.resources.TryGetValue(path, out asset) ? asset as T : null;
        }

        /// <summary>Done on the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest request = new ResourceRequest(Load<T>(path));
            Host.operations.Add(request);
            return request;
        }
    }

    /// <summary>
    /// Work that ends on a later frame. A scene load rises to 0.9 over loadSeconds of game time and
    /// holds there while allowSceneActivation is false, then switches the scene and is done.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        const float loadSeconds = 2f;
        internal bool done;
        readonly int doneFrame = Host.frame + 1;
        readonly int sceneIndex;
        readonly double startTime = Host.time;

        internal AsyncOperation(int sceneIndex = -1) { this.sceneIndex = sceneIndex; }

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get { return done; } }

        public float progress
        {
            get { return done ? 1f : sceneIndex < 0 ? 0f : Math.Min(0.9f, (float)(Host.time - startTime) / loadSeconds * 0.9f); }
        }

        internal void Tick()
        {
            if (sceneIndex < 0) { done = Host.frame >= doneFrame; }
            else if (!done && progress >= 0.9f && allowSceneActivation && Host.pendingOperation != this)
            {
                SceneManager.LoadScene(sceneIndex);
                Host.pendingOperation = this;
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }

        public Object asset { get; private set; }
    }
}
