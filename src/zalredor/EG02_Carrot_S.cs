/*
 * A small carrot that is pulled out by dragging upward. During a drag, the carrot follows vertical
 * pointer motion within a small offset, and holding it at that height long enough pulls it out.
 * Pulling out throws it along a parabola to layUpPosition while rotating it, and asks EG02_Animal
 * to send an animal, which later calls ReBorn. Releasing the carrot before that sends it back to
 * its start.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

namespace zalredor
{
    public class EG02_Carrot_S : MonoBehaviour
    {
        private const string normalAnimation = "carrot1_normal";
        private const string drawAnimation = "carrot1_drawing";

        public UnityArmatureComponent   dragonbone;

        public IParabolicTo             parabolicTo;

        public IRotateTo                rotateTo;

        public IMoveTo                  moveTo;

        public Vector2                  layUpPosition;

        public bool                     ifHightOrder;

        public AudioClip                audioEffect;

        private Vector2                 orgPosition;

        private float                   timer;

        private float                   holdTime = 0.8f;

        private float                   maxOffset = 0.1f;

        /// <summary>
        /// Positive infinity marks that the current drag has no pointer sample yet.
        /// </summary>
        private Vector2                 lastMousePos = Vector2.positiveInfinity;

        private bool                    isPulledOut;

        void Start()
        {
            orgPosition = transform.position;
        }

        public void ReBorn()
        {
            StartCoroutine(_ReBorn());
        }

        IEnumerator _ReBorn()
        {
            transform.rotation = Quaternion.identity;
            // Starts two units below the rest point and moves up to it. isPulledOut stays true
            // until the move ends, so drags are ignored meanwhile.
            transform.position = orgPosition + new Vector2(0, -2);

            moveTo.MoveTo(orgPosition, 5, IMoveTo.Mode.World);
            while(moveTo.IsMoving)
            {
                yield return null;
            }

            isPulledOut = false;
        }

        void PullOut()
        {
            if (dragonbone.animation.lastAnimationName != normalAnimation)
            {
                dragonbone.animation.Play(normalAnimation);
            }

            isPulledOut = true;

            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
            parabolicTo.ParabolicTo(layUpPosition, parabolicTo.time, parabolicTo.gravity);
            rotateTo.RotateTo(90, parabolicTo.time);

            EG02_Animal.GetCarrot(this, ifHightOrder);
        }

        void OnMouseDrag()
        {
            if (isPulledOut)
            {
                return;
            }

            if (dragonbone.animation.lastAnimationName != drawAnimation)
            {
                dragonbone.animation.Play(drawAnimation);
            }

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (lastMousePos.Equals(Vector2.positiveInfinity))
            {
                lastMousePos = mousePos;
                return;
            }

            // Only vertical pointer motion moves the carrot, and only while it is within maxOffset
            // of its start. One move can overshoot: at 0.09, a 0.05 step leaves it at 0.14, and
            // further moves are then blocked.
            float offset = mousePos.y - lastMousePos.y;
            if (((Vector2)transform.position - orgPosition).magnitude < maxOffset)
            {
                transform.position += new Vector3(0, offset, 0);
            }

            lastMousePos = mousePos;

            // Time builds up only while dragging at or above 0.1 height. After more than 0.8
            // seconds of such dragging, the carrot is pulled out.
            if (transform.position.y - orgPosition.y >= maxOffset)
            {
                timer += Time.deltaTime;
                if(timer > holdTime)
                {
                    PullOut();
                }
            }
        }

        void OnMouseUp()
        {
            if (dragonbone.animation.lastAnimationName != normalAnimation)
            {
                dragonbone.animation.Play(normalAnimation);
            }

            timer = 0;

            lastMousePos = Vector2.positiveInfinity;

            // A carrot already pulled out is left where it is; otherwise it moves back to its
            // start over moveTo.time.
            if (!isPulledOut)
            {
                moveTo.MoveTo(orgPosition, moveTo.time, IMoveTo.Mode.World);
            }
        }

    }
}
