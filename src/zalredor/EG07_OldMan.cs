/*
 * An old man who drifts in, talks and drifts out. Play schedules Appear and Talk by name after
 * appearTime and talkTime seconds; Redo cancels those, stops any talk or click reaction and sends
 * him back. Talk and Interact share currentAction, so each replaces the other, and isInteracting
 * makes clicks wait until either has finished.
 */
using System.Collections;
using UnityEngine;

namespace zalredor
{
    public class EG07_OldMan : MonoBehaviour
    {
        private const string driftAnimation = "7_1";
        private const string talkAnimation = "7_2";
        private const string smileAnimation = "7_3";
        public DragonBones.UnityArmatureComponent dragonbone;
        public IMoveTo moveTo;
        public float appearTime;
        public float talkTime;
        public Vector2 appearPosition;
        public AudioClip audioClick;
        private Vector2 orgPosition;
        private IEnumerator currentAction;
        private bool isInteracting;

        private void Start()
        {
            orgPosition = transform.position;
        }

        /// <summary>
        /// 老爷爷播报语音
        /// </summary>
        public void Play()
        {
            // Invoke finds the methods by name, so renaming Appear or Talk stops them from being
            // scheduled, with no compile-time error.
            Invoke("Appear", appearTime);
            Invoke("Talk", talkTime);
        }

        /// <summary>
        /// 重玩
        /// </summary>
        public void Redo()
        {
            // CancelInvoke with no argument drops every pending Invoke on this component, so a
            // Redo before talkTime keeps Talk from firing later.
            CancelInvoke();
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            isInteracting = false;
            dragonbone.animation.Play(driftAnimation, -1);
            DisAppear();
        }

        public void Appear()
        {
            dragonbone.animation.Play(driftAnimation, -1);
            moveTo.MoveTo(appearPosition, 1f, IMoveTo.Mode.World);
        }

        public void DisAppear()
        {
            moveTo.MoveTo(orgPosition, 1f, IMoveTo.Mode.World);
        }

        public void Talk()
        {
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            currentAction = _Talk();
            StartCoroutine(currentAction);
        }

        private IEnumerator _Talk()
        {
            isInteracting = true;
            dragonbone.animation.Play(talkAnimation, -1);
            // The talk clip holds for a fixed 13 s, not tied to any clip length as _Interact is.
            yield return new WaitForSeconds(13f);
            dragonbone.animation.Play(driftAnimation, -1);
            isInteracting = false;
        }

        public void Interact()
        {
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            currentAction = _Interact();
            StartCoroutine(currentAction);
        }

        private IEnumerator _Interact()
        {
            isInteracting = true;
            AudioPlayer.GetInstance().PlayAudio(this, audioClick);
            dragonbone.animation.Play(smileAnimation, -1);
            // Holding the smile for the clip's length keeps it in step with the sound.
            yield return new WaitForSeconds(audioClick.length);
            dragonbone.animation.Play(driftAnimation, -1);
            isInteracting = false;
        }

        private void OnMouseDown()
        {
            if (isInteracting)
            {
                return;
            }
            Interact();
        }
    }
}
