/*
 * Moves this transform in a straight line to a 2D target over a set time, in world or local space,
 * keeping its z. MoveTo stops any move already running and keeps the new coroutine so Stop can end
 * it; Play and playOnStart use the inspector values. When the target is reached isMoving clears
 * and onMoveFinished fires, but a move ended by Stop does not fire it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace zalredor
{
    public class IMoveTo : MonoBehaviour
    {
        public enum Mode { World, Local }
        public Vector2 targetPosition;
        public float time = 0.5f;
        public Mode mode;
        public bool playOnStart;

        public UnityEvent onMoveFinished = new UnityEvent();

        /// <summary>
        /// True from the first step of _MoveTo until it reaches the target or Stop clears it.
        /// </summary>
        bool isMoving = false;
        public bool IsMoving { get { return isMoving; } }

        /// <summary>
        /// The running move coroutine, kept so MoveTo and Stop can end it.
        /// </summary>
        IEnumerator currentMoveCoroutine;

        /// <summary>
        /// 立即播放
        /// </summary>
        public void Play()
        {
            MoveTo(targetPosition, time, mode);
        }

        /// <summary>
        /// 立即终止
        /// </summary>
        public void Stop()
        {
            if (isMoving)
            {
                StopCoroutine(currentMoveCoroutine);
                isMoving = false;
            }
        }

        public void MoveTo(Vector2 targetPosition, float time, Mode mode)
        {
            // Only the old coroutine is stopped; the new one records its own start, so a move cut
            // short continues from wherever it stopped.
            if (isMoving) { StopCoroutine(currentMoveCoroutine); }
            currentMoveCoroutine = _MoveTo(targetPosition, time, mode);
            StartCoroutine(currentMoveCoroutine);
        }

        IEnumerator _MoveTo(Vector2 targetPosition, float time, Mode mode)
        {
            isMoving = true;
            float timer = 0;
            // Z is saved so that the 2D interpolation leaves depth untouched.
            float oldPosZ = (mode == Mode.World ? transform.position : transform.localPosition).z;
            Vector2 oldPosition = mode == Mode.World ? transform.position : transform.localPosition;
            // The loop ends only when the position equals the target; Lerp clamps t at 1, so once
            // timer reaches time the step lands exactly on the target and the next check exits.
            while (targetPosition != (Vector2)(mode == Mode.World ? transform.position : transform.localPosition))
            {
                // Example: with time 0.5, a frame where timer is 0.25 puts the object halfway from
                // its start.
                Vector3 newPosition = Vector2.Lerp(oldPosition, targetPosition, timer / time);
                newPosition.z = oldPosZ;
                if (mode == Mode.World) { transform.position = newPosition; }
                else { transform.localPosition = newPosition; }
                timer += Time.deltaTime;
                yield return null;
            }
            isMoving = false;
            onMoveFinished.Invoke();
        }

        void Start()
        {
            if (playOnStart) { MoveTo(targetPosition, time, mode); }
        }
    }
}
