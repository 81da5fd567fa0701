/*
 * A donkey that idles and, after a random delay, either walks to the other side or runs away and
 * back. Clicking it plays a smile or hit clip, and food dropped near it is eaten. The PlayAction
 * loop owns the idle timing and is paused with StopCoroutine and resumed with StartCoroutine on
 * the same iterator, so its timer carries on. isActing marks any action in progress and blocks
 * clicks, feeding and the food's drop check.
 */
using System.Collections;
using UnityEngine;

namespace zalredor
{
    public class EG06_Donkey : MonoBehaviour
    {
        private const string standAnimation = "6_1";
        private const string walkAnimation = "6_4";
        private const string runAnimation = "6_5";
        private const string hitAnimation = "6_3";
        private const string smileAnimation = "6_2";
        private const string eatAnimation = "6_6";
        public DragonBones.UnityArmatureComponent dragonbone;
        public IMoveTo moveTo;
        public float walkSpeed;
        public float runSpeed;
        public Vector2 anotherSidePos;
        public Vector2 runAwayPos;
        public float maxActionDelay;
        public float minActionDelay;
        public Transform eatPoint;
        public AudioClip audioEffectEat;
        private Vector2 orgPosition;
        private string[] actions;
        private string[] interactAnimations;
        private bool isActing;
        /// <summary>
        /// Held so the same iterator can be stopped and restarted; a fresh PlayAction() call would
        /// reset its timer and delay.
        /// </summary>
        private IEnumerator playAction;

        public bool IsActing
        {
            get { return isActing; }
        }

        private void Start()
        {
            orgPosition = transform.position;
            actions = new string[] { "Walk", "Run" };
            interactAnimations = new string[] { smileAnimation, hitAnimation };
            playAction = PlayAction();
            StartCoroutine(playAction);
        }

        private IEnumerator PlayAction()
        {
            float timer = 0f;
            float delay = Random.Range(minActionDelay, maxActionDelay);
            while (true)
            {
                timer += Time.deltaTime;
                if (timer > delay)
                {
                    // Starting by name requires Walk and Run to keep those exact method names;
                    // yielding the started coroutine holds the timer until the action finishes.
                    yield return StartCoroutine(actions[Random.Range(0, actions.Length)]);
                    timer = 0f;
                    delay = Random.Range(minActionDelay, maxActionDelay);
                }
                yield return null;
            }
        }

        private IEnumerator Walk()
        {
            isActing = true;
            dragonbone.animation.Play(walkAnimation, -1);
            // Alternates ends: from the start it walks to anotherSidePos, and from anywhere else
            // it walks home. Unity's Vector2 == allows a tiny tolerance, so float drift after a
            // move still counts as home.
            Vector2 targetPosition = (Vector2)transform.position == orgPosition ? anotherSidePos : orgPosition;
            // flipX stays false only for a target strictly to the right; an equal x counts as
            // left.
            if (targetPosition.x > transform.position.x)
            {
                dragonbone.armature.flipX = false;
            }
            else
            {
                dragonbone.armature.flipX = true;
            }
            float distance = Vector2.Distance(targetPosition, transform.position);
            // Duration is distance over speed, so the pace stays constant: 6 units at walkSpeed 2
            // take 3 s. walkSpeed must be above 0.
            moveTo.MoveTo(targetPosition, distance / walkSpeed, IMoveTo.Mode.World);
            while (moveTo.IsMoving)
            {
                yield return null;
            }
            dragonbone.animation.Play(standAnimation, -1);
            // At rest the donkey is unflipped at home and flipped at the other side.
            if ((Vector2)transform.position == orgPosition)
            {
                dragonbone.armature.flipX = false;
            }
            else
            {
                dragonbone.armature.flipX = true;
            }
            isActing = false;
        }

        private IEnumerator Run()
        {
            isActing = true;
            dragonbone.animation.Play(runAnimation, -1);
            if (runAwayPos.x > transform.position.x)
            {
                dragonbone.armature.flipX = false;
            }
            else
            {
                dragonbone.armature.flipX = true;
            }
            // Runs out to runAwayPos and back to orgPosition at runSpeed, choosing the flip for
            // each leg from its direction of travel, and ends unflipped.
            float distance = Vector2.Distance(transform.position, runAwayPos);
            moveTo.MoveTo(runAwayPos, distance / runSpeed, IMoveTo.Mode.World);
            while (moveTo.IsMoving)
            {
                yield return null;
            }
            if (orgPosition.x > transform.position.x)
            {
                dragonbone.armature.flipX = false;
            }
            else
            {
                dragonbone.armature.flipX = true;
            }
            distance = Vector2.Distance(transform.position, orgPosition);
            moveTo.MoveTo(orgPosition, distance / runSpeed, IMoveTo.Mode.World);
            while (moveTo.IsMoving)
            {
                yield return null;
            }
            dragonbone.animation.Play(standAnimation, -1);
            dragonbone.armature.flipX = false;
            isActing = false;
        }

        /// <summary>
        /// 喂食
        /// </summary>
        public void Eat(GameObject food)
        {
            if (isActing)
            {
                return;
            }
            StartCoroutine(_Feed(food));
        }

        private IEnumerator _Feed(GameObject food)
        {
            isActing = true;
            // Pausing the loop keeps it from starting a walk or run while the donkey eats.
            StopCoroutine(playAction);
            food.transform.position = eatPoint.position;
            AudioPlayer.GetInstance().PlayAudio(this, audioEffectEat, -1f, 0.8f);
            dragonbone.animation.Play(eatAnimation, 1);
            // The half-second wait lets the eat clip start before the food disappears.
            yield return new WaitForSeconds(0.5f);
            food.SetActive(false);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            dragonbone.animation.Play(standAnimation, -1);
            isActing = false;
            // Resumes the paused loop; its timer keeps the time counted before the feed.
            StartCoroutine(playAction);
        }

        /// <summary>
        /// Unity runs OnMouseDown as a coroutine here, so the click reaction can wait for its clip
        /// like the other actions.
        /// </summary>
        private IEnumerator OnMouseDown()
        {
            if (isActing)
            {
                yield break;
            }
            isActing = true;
            StopCoroutine(playAction);
            dragonbone.animation.Play(interactAnimations[Random.Range(0, interactAnimations.Length)], 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            dragonbone.animation.Play(standAnimation, -1);
            isActing = false;
            StartCoroutine(playAction);
        }
    }
}
