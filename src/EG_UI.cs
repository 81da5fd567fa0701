/*
 * Back, previous, redo and next buttons for the song scenes. Each public handler is guarded by
 * isClicked, so only the first press counts. It fires its UnityEvent at once; then a coroutine
 * plays the click sound, waits for the clip's length and acts. Back loads backScene, previous and
 * next wrap around the song scene range from EG_Congfigs, and redo only clears the guard.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class EG_UI : MonoBehaviour
{
    public string backScene;
    public UnityEvent OnBack = new UnityEvent();
    public UnityEvent OnPre = new UnityEvent();
    public UnityEvent OnRedo = new UnityEvent();
    public UnityEvent OnNext = new UnityEvent();
    public AudioClip audioClick;
    /// <summary>
    /// Set by the first press and cleared only in _OnRedoDown, so after back, previous or next
    /// every further press on this object is ignored.
    /// </summary>
    bool isClicked = false;

    public void OnBackDown()
    {
        if (isClicked) { return; }
        isClicked = true;

        OnBack.Invoke();
        StartCoroutine(_OnBackDown());
    }

    public void OnPreDown()
    {
        if (isClicked) { return; }
        isClicked = true;

        OnPre.Invoke();
        StartCoroutine(_OnPreDown());
    }

    public void OnRedoDown()
    {
        if (isClicked) { return; }
        isClicked = true;

        OnRedo.Invoke();
        StartCoroutine(_OnRedoDown());
    }

    public void OnNextDown()
    {
        if (isClicked) { return; }
        isClicked = true;

        OnNext.Invoke();
        StartCoroutine(_OnNextDown());
    }

    IEnumerator _PlayAudio()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        yield return new WaitForSeconds(audioClick.length);
    }

    IEnumerator _OnBackDown()
    {
        yield return _PlayAudio();
        SceneManager.LoadScene(this.backScene);
    }

    IEnumerator _OnPreDown()
    {
        yield return _PlayAudio();
        // Example with start 2 and count 10: build index 2 gives (0 - 1 + 10) % 10 + 2 = 11, so
        // the first song wraps to the last; adding songCount keeps the left side of % from going
        // negative.
        int preSceneIndex = (SceneManager.GetActiveScene().buildIndex - EG_Congfigs.songStartBid - 1 + EG_Congfigs.songCount) % EG_Congfigs.songCount + EG_Congfigs.songStartBid;
        SceneManager.LoadScene(preSceneIndex);
    }

    IEnumerator _OnNextDown()
    {
        yield return _PlayAudio();
        // Example: build index 11 gives (9 + 1) % 10 + 2 = 2, wrapping the last song back to the
        // first.
        int nextSceneIndex = (SceneManager.GetActiveScene().buildIndex - EG_Congfigs.songStartBid + 1) % EG_Congfigs.songCount + EG_Congfigs.songStartBid;
        SceneManager.LoadScene(nextSceneIndex);
    }

    IEnumerator _OnRedoDown()
    {
        yield return _PlayAudio();
        // Redo stays in the same scene, so this is the one place the guard is cleared to accept
        // presses again.
        isClicked = false;
    }

    /// <summary>
    /// Escape goes through the same guard as the back button.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackDown();
        }
    }
}
