/*
 * Forwards a button press to the song list, passing this item's scene and spoken song name.
 */
using UnityEngine;

public class EG_Select_UISongItem : MonoBehaviour {
	public EG_Select_UISongs songs;
	public string sceneName;
	public AudioClip audioSongName;

	public void OnButtonDown()
	{
		songs.OnSongSelect(sceneName, audioSongName);
	}
}
