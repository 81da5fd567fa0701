/*
 * A click plays a sound and fires the Animator's Click trigger; PlayAnimation then picks one of
 * two DragonBones animations at random.
 */
using UnityEngine;
using DragonBones;

public class EG10_Mouse : MonoBehaviour
{
	const string animation1 = "10_8";
	const string animation2 = "10_9";

	string[] animations;

	public UnityArmatureComponent dragonbone;
	public Animator animator;
	int triggerHash = Animator.StringToHash("Click");

	public AudioClip audioEffect;

	// Use this for initialization
	void Start () 
	{
		// PlayAnimation indexes this array, so it relies on Start having run first.
		animations = new string[2]{animation1,animation2};
	}
	public void PlayAnimation()
	{
		// Integer Random.Range excludes its upper bound, so the index is 0 or 1; the second
		// argument is the play count.
		dragonbone.animation.Play(animations[Random.Range(0,animations.Length)],1);
	}
	void OnMouseDown()
	{
		AudioPlayer.GetInstance().PlayAudio(this, audioEffect, -1.0f, 0.0f,1.0f);
		animator.SetTrigger(triggerHash);
	}
}
