/*
 * A click on the collider fires the Animator's Click trigger; a separate method plays the assigned
 * sound through AudioPlayer.
 */
using UnityEngine;

public class EG10_MailBox : MonoBehaviour 
{
	public Animator animator;
	public AudioClip audioEffect;

	/// <summary>
	/// Hashing the trigger name once avoids a string lookup on every click.
	/// </summary>
	int triggerHash = Animator.StringToHash("Click");
	void OnMouseDown()
	{
		animator.SetTrigger(triggerHash);
	}
	void PlayAudioEffect()
	{
		AudioPlayer.GetInstance().PlayAudio(this, audioEffect, -1.0f, 0.0f,1.0f);
	}
}
