/*
 * Dresses the dog with the configured clothes, then runs a single idle coroutine at a time, held
 * in currentAction. Talking stops the idle coroutine, shows the talk animation while a clip plays,
 * then restarts idle. The select-songs screen calls _Talk directly and waits for it to finish.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class EG_Select_Dog : MonoBehaviour {
	const string normalAnimation = "0";
	const string talkAnimation = "talk2";

	public UnityArmatureComponent dragonbone;
	public string[] idleAnimations;
	public ClothDataScriptable[] clothes;

	public AudioClip audioInteract;

	IEnumerator currentAction;
	void Start()
	{
		// Clothes are applied in array order, so a later entry for the same slot and display index
		// replaces an earlier one.
		for (int i = 0; i < clothes.Length; i++) {
			ChangeCloth(clothes[i]);
		}

		Idle();
	}
	void ChangeCloth(ClothDataScriptable clothData)
	{
		UnityFactory.factory.ReplaceSlotDisplay
		(
			clothData.dragonboneName, 
			clothData.armatureName, 
			clothData.slotName, 
			clothData.displayName, 
			dragonbone.armature.GetSlot(clothData.slotName), 
			clothData.texture,
			new Material(Shader.Find("Sprites/Default")),
			false,
			clothData.displayIndex
		);
	}
	/// <summary>
	/// Clearing the field lets Idle and _Talk call this whether or not an action is running.
	/// </summary>
	void StopAction()
	{
		if(currentAction != null)
		{
			StopCoroutine(currentAction);
			currentAction = null;
		}
	}
	public void Idle()
	{
		StopAction();
		currentAction = _Idle();
		StartCoroutine(currentAction);
	}
	/// <summary>
	/// The dog loops the normal animation, and after 5 to 8 random seconds it plays one random idle
	/// animation 2 or 3 times.
	/// </summary>
	IEnumerator _Idle()
	{
		float timer = 0;
		float minTime = 5;
		float maxTime = 8;
		float time = Random.Range(minTime, maxTime);
		dragonbone.animation.Play(normalAnimation,-1);
		while(true)
		{
			timer += Time.deltaTime;
			if(timer > time)
			{
				//play some animation
				dragonbone.animation.Play(idleAnimations[Random.Range(0,idleAnimations.Length)],Random.Range(2,4));
				// This waits until the idle animation finishes, and only then does the normal loop
				// and a new timer start.
				while(dragonbone.animation.isPlaying == true)
				{
					yield return null;
				}
				dragonbone.animation.Play(normalAnimation,-1);
				timer = 0;
				time = Random.Range(minTime, maxTime);
			}
			yield return null;
		}
	}

	bool isTalking;
	/// <summary>
	/// The coroutine is not stored in currentAction, so StopAction cannot cut it short. isTalking
	/// makes clicks ignored until the clip's length has passed.
	/// </summary>
	public IEnumerator _Talk(AudioClip audioTalk)
	{
		StopAction();
		isTalking = true;
		dragonbone.animation.Play(talkAnimation,-1);
		AudioPlayer.GetInstance().PlayAudio(this, audioTalk, -1.0f, 0.0f,1.0f);
		yield return new WaitForSeconds(audioTalk.length);
		isTalking = false;
		Idle();
	}
	public void OnMouseDown()
	{
		if(isTalking)
			return;
		StartCoroutine(_Talk(audioInteract));
	}
}
