using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene in the background; while allowSceneActivation is false the loaded scene waits until
/// the caller lets it in.
/// </summary>
public class SceneLoader
{
    public static AsyncOperation LoadSceneAsync(string sceneName, bool allowSceneActivation)
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        asyncOperation.allowSceneActivation = allowSceneActivation;
        return asyncOperation;
    }
}
