/*
 * Runs the girl as a set of coroutines, one at a time in currentAction. While idle she wanders to
 * random x positions between minPosX and maxPosX, pausing with the normal animation. A click while
 * idle plays fall, get up and sad in sequence. A background loop starts the rain event at random
 * intervals, but only when she is idle. Each action coroutine sets state when it starts, and each
 * ends by calling Idle again.
 */
using UnityEngine;
using DragonBones;
using System.Collections;
namespace zalredor
{
	public class EG10_Girl : MonoBehaviour {
		const string normalAnimation = "10_1";
		const string walkAnimation = "10_2";
		const string sittingAnimation = "10_3";
		const string sitAnimation = "10_4";
		const string fallDownAnimation = "10_5";
		const string getUpAnimation = "10_6";
		const string sadAnimation = "10_7";

		/// <summary>
		/// Only Idle allows clicks and rain events, so the other actions cannot be interrupted by
		/// either.
		/// </summary>
		enum ActionState{Idle,Interact,Event}

		public UnityArmatureComponent dragonbone;
		/// <summary>
		/// The way the art faces when unflipped; SetDirection and the rain event flip relative to
		/// it.
		/// </summary>
		public Direction defaultDirection;
		public enum Direction{Left,Right}
		public IMoveTo moveTo;

		public float minPosX;
		public float maxPosX;
		public float moveSpeed;
		public Vector2 hidePosition;
		public ParticleSystem effectRain;

		public AudioClip audioEffectFall;

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(new Vector2(minPosX, transform.position.y), new Vector2(maxPosX, transform.position.y));
		}

		Vector2 orgPosition;
		// Use this for initialization
		void Start () {
			// The rain event uses this y to walk back to after hiding.
			orgPosition = transform.position;
			Idle();
			// The event loop is not held in currentAction, so StopAction never stops it.
			StartCoroutine(_Event());
		}
		IEnumerator currentAction;
		public void StopAction()
		{
			if(currentAction != null)
			{
				StopCoroutine(currentAction);
				currentAction = null;
			}
		}
		
		ActionState state;
		void OnMouseDown()
		{
			if(state== ActionState.Idle)
			{
				Interact();
			}
		}
		/// <summary>
		/// flipX is true only when the target lies opposite the default facing. With default Left
		/// and the target to the right, she flips; an equal x leaves her unflipped.
		/// </summary>
		public void SetDirection(Vector2 targetPosition)
		{
			if(targetPosition.x > transform.position.x)
			{
				if(defaultDirection == Direction.Left)
					dragonbone.armature.flipX = true;
				else
					dragonbone.armature.flipX = false;
			}
			else if(targetPosition.x < transform.position.x)
			{
				if(defaultDirection == Direction.Right)
					dragonbone.armature.flipX = true;
				else
					dragonbone.armature.flipX = false;
			}
			else
			{
				dragonbone.armature.flipX = false;
			}
		}

		public void Idle()
		{
			StopAction();
			currentAction = _Idle();
			StartCoroutine(currentAction);
		}
		public  void Interact()
		{
			StopAction();
			currentAction = _Interact();
			StartCoroutine(currentAction);
		}

		IEnumerator _Interact()
		{
			state = ActionState.Interact;
			// Stopping the coroutine does not stop the mover, so a walk from _Idle has to be
			// halted here.
			moveTo.Stop();
			AudioPlayer.GetInstance().PlayAudio(this, audioEffectFall, -1.0f, 0.0f,1.0f);
			dragonbone.animation.Play(fallDownAnimation,1);
			while (dragonbone.animation.isPlaying == true)
			{
				yield return null;
			}
			dragonbone.animation.Play(getUpAnimation,1);
			while (dragonbone.animation.isPlaying == true)
			{
				yield return null;
			}
			dragonbone.animation.Play(sadAnimation,3);
			while (dragonbone.animation.isPlaying == true)
			{
				yield return null;
			}
			Idle();
		}
		IEnumerator _Idle()
		{
			state = ActionState.Idle;
			while(true)
			{
				dragonbone.animation.Play(walkAnimation,-1);
				Vector2 targetPosition = new Vector2(Random.Range(minPosX, maxPosX), transform.position.y);

				// Duration gives a constant speed: a distance of 3 at moveSpeed 1.5 moves over 2
				// seconds.
				float time = Vector2.Distance(transform.position, targetPosition) / moveSpeed;

				SetDirection(targetPosition);

				moveTo.MoveTo(targetPosition,time,IMoveTo.Mode.World);
				while(moveTo.IsMoving == true)
					yield return null;

				// Integer Random.Range(3,8) pauses for 3 to 7 plays.
				dragonbone.animation.Play(normalAnimation,Random.Range(3,8));
				while(dragonbone.animation.isPlaying == true)
					yield return null;
			}
		}

		public void Event_Rain()
		{
			StopAction();
			currentAction = _Event_Rain();
			StartCoroutine(currentAction);
		}
		/// <summary>
		/// She walks level to the x of hidePosition, then to hidePosition itself. She sits while it
		/// rains, then walks back at her current x to her starting y.
		/// </summary>
		IEnumerator _Event_Rain()
		{
			state = ActionState.Event;
			effectRain.Play();
			Vector2 targetPosition = hidePosition;
			targetPosition.y = transform.position.y;
			float time = Vector2.Distance(transform.position, targetPosition) / moveSpeed;

			SetDirection(targetPosition);
			dragonbone.animation.Play(walkAnimation,-1);
			moveTo.MoveTo(targetPosition,time,IMoveTo.Mode.World);
			while(moveTo.IsMoving == true)
				yield return null;


			targetPosition = hidePosition;
			time = Vector2.Distance(transform.position, targetPosition) / moveSpeed;

			// Unflipped for default Left and flipped for default Right, so she faces left at the
			// hiding spot either way.
			dragonbone.armature.flipX = defaultDirection == Direction.Left ? false:true;
			moveTo.MoveTo(targetPosition,time,IMoveTo.Mode.World);
			while(moveTo.IsMoving == true)
				yield return null;

			dragonbone.animation.Play(sittingAnimation,1);
			while(dragonbone.animation.isPlaying == true)
				yield return null;

			dragonbone.animation.Play(sitAnimation,-1);
			// Integer range, so she sits 5 to 9 whole seconds before the rain stops.
			yield return new WaitForSeconds(Random.Range(5,10));
			effectRain.Stop();
			yield return new WaitForSeconds(1.5f);


			dragonbone.animation.Play(walkAnimation,-1);
			targetPosition = transform.position;
			targetPosition.y = orgPosition.y;
			time = Vector2.Distance(transform.position, targetPosition) / moveSpeed;
			moveTo.MoveTo(targetPosition,time,IMoveTo.Mode.World);
			while(moveTo.IsMoving == true)
				yield return null;

			Idle();
		}
		IEnumerator _Event()
		{
			float minTime = 5;
			float maxTime = 15;
			while(true)
			{
				// Float Random.Range waits anywhere from 5 to 15 seconds.
				yield return new WaitForSeconds(Random.Range(minTime,maxTime));
				// If she is interacting or already in an event, this tick is skipped and the loop
				// waits again.
				if(state == ActionState.Idle)
				{
					Event_Rain();
				}
			}
		}
	}
}
