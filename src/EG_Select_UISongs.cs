/*
 * On the first song selection the dog speaks the song's name, and the chosen scene loads once the
 * speech ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EG_Select_UISongs : MonoBehaviour {
	public EG_Select_Dog dog;
	bool isClicked;
	public void OnSongSelect(string sceneName, AudioClip audioSongName)
	{
		if(isClicked)
			return;
		// Nothing resets this flag, so later selections are ignored while this object lives.
		isClicked = true;
		StartCoroutine(_OnSongSelect(sceneName, audioSongName));
	}
	IEnumerator _OnSongSelect(string sceneName, AudioClip audioSongName)
	{
		// Yielding the enumerator runs _Talk as a nested coroutine, so the scene loads only after
		// the clip's length has passed.
		yield return dog._Talk(audioSongName);
		SceneManager.LoadScene(sceneName);
	}
}
