/*
 * Runs a short scene: the character moves from its start to targetPosition in 1.5 s and plays the
 * talk clip, the rabbit talks half a second later, and once isPlayingAnimation turns false the
 * character moves back. Calling Appear again stops the running scene and restarts it from the
 * start position.
 */
using System.Collections;
using UnityEngine;

namespace zalredor
{
    public class EG05_Mon : DBAnimation
    {
        private const string standAnimation = "stand";
        private const string talkAnimation = "talk";
        public EG05_Rabbit rabbit;
        public IMoveTo moveTo;
        public Vector2 targetPosition;
        private Vector2 orgPosition;
        private IEnumerator currentAction;

        private void Start()
        {
            orgPosition = transform.position;
        }

        /// <summary>
        /// 出现，招财猫
        /// </summary>
        public void Appear()
        {
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            currentAction = _Appear();
            StartCoroutine(currentAction);
        }

        private IEnumerator _Appear()
        {
            // Snapping back first means a restart partway through never begins from the middle of
            // a move.
            transform.position = orgPosition;
            PlayAnimation(standAnimation, -1);
            moveTo.MoveTo(targetPosition, 1.5f, IMoveTo.Mode.World);
            while (moveTo.IsMoving)
            {
                yield return null;
            }
            PlayAnimation(talkAnimation, 4, standAnimation);
            yield return new WaitForSeconds(0.5f);
            rabbit.Talk();
            while (isPlayingAnimation)
            {
                yield return null;
            }
            moveTo.MoveTo(orgPosition, 1.5f, IMoveTo.Mode.World);
        }
    }
}
