/*
 * Plays each title clip in turn, waiting out one clip's length before starting the next.
 */
using UnityEngine;
using System.Collections;

public class EG_Home_Tittle : MonoBehaviour {

	public AudioClip[] audioTittle;

	IEnumerator Start()
	{
		for (int i = 0; i < audioTittle.Length; i++) {
			AudioPlayer.GetInstance().PlayAudio(this, audioTittle[i], -1,0,0.5f);
			yield return new WaitForSeconds(audioTittle[i].length);
		}
	}
}
