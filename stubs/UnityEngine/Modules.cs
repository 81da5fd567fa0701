// Stand-in for the game engine's UI, events, scene management and networking (UnityEngine), written
// from what src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        [SerializeField] float fill = 1;
        public Sprite sprite;

        /// <summary>Kept between 0 and 1, as the engine's is.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) { listener(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
            name = buildIndex < Host.scenes.Count ? Host.scenes[buildIndex] : "";
        }

        public string name { get; private set; }
        public int buildIndex { get; private set; }
    }

    public enum LoadSceneMode
    {
        Single = 0
    }

    /// <summary>Scenes of the build list that the host part sets; a load switches at the end of the frame.</summary>
    public static class SceneManager
    {
        /// <summary>Fired after a switch: the host part builds the new scene's objects here.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }

        public static void LoadScene(string sceneName) { LoadScene(Host.scenes.IndexOf(sceneName)); }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count)
            {
                Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.pendingScene = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation(Host.scenes.IndexOf(sceneName));
            Host.operations.Add(operation);
            return operation;
        }

        internal static void RaiseLoaded()
        {
            if (sceneLoaded != null) { sceneLoaded(GetActiveScene(), LoadSceneMode.Single); }
        }

        internal static void ClearListeners() { sceneLoaded = null; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>A request for a local file (a path or a file:// address), read for real.</summary>
    public class UnityWebRequest
    {
        internal Texture2D texture;

        internal UnityWebRequest(string url) { this.url = url; }

        public string url { get; private set; }
        public string error { get; private set; }

        /// <summary>Reads the file; a PNG gives a texture of its size, anything else fails.</summary>
        public AsyncOperation Send()
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            byte[] png = File.Exists(path) ? File.ReadAllBytes(path) : null;
            if (png != null && png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G')
            {
                texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            else
            {
                error = png == null ? "Cannot connect to destination host" : "Failed to decode the texture";
            }
            AsyncOperation operation = new AsyncOperation();
            Host.operations.Add(operation);
            return operation;
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri); }
    }

    public static class DownloadHandlerTexture
    {
        /// <summary>The texture of a request that succeeded; a failed one throws.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (www.texture == null) { throw new InvalidOperationException("Cannot get content from an unsuccessful request: " + www.error); }
            return www.texture;
        }
    }
}
