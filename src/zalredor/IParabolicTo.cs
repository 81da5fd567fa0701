/*
 * Moves this transform in world space to a 2D target along a lob: a straight Lerp toward the
 * target with a vertical arc added on top. The arc and the straight travel share one duration,
 * which is taken from the launch speed and the gravity. ParabolicTo stops any running move first,
 * and Stop ends a move without firing onMoveFinished. onMoveFinished fires once the target is
 * reached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace zalredor
{
    public class IParabolicTo : MonoBehaviour
    {
        public Vector2 targetPosition;
        public float time = 0.5f;
        public float gravity = -10;
        public bool playOnStart;

        public UnityEvent onMoveFinished = new UnityEvent();
        
        bool isMoving = false;
        public bool IsMoving { get { return isMoving; } }

        IEnumerator currentMoveCoroutine;

        /// <summary>
        /// 立即播放
        /// </summary>
        public void Play()
        {
            ParabolicTo(targetPosition, time, gravity);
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

        public void ParabolicTo(Vector2 targetPosition, float time, float gravity)
        {
            if (isMoving) { StopCoroutine(currentMoveCoroutine); }
            currentMoveCoroutine = _ParabolicTo(targetPosition, time, gravity);
            StartCoroutine(currentMoveCoroutine);
        }

        IEnumerator _ParabolicTo(Vector2 targetPosition, float time, float gravity)
        {
            isMoving = true;
            // Launch speed chosen so that the arc lasts time: with gravity -10 and time 0.5 it is
            // 2.5, and the flight time 2 * |2.5 / -10| comes back as 0.5.
            float verticalVelocity = -gravity * time / 2;
            float totalTime = ParabolicTime(verticalVelocity, gravity);
            float timer = 0;
            float oldPosZ = transform.position.z;
            Vector2 oldPosition = transform.position;
            while (targetPosition != (Vector2)transform.position)
            {
                // The straight part runs over the flight time, so it reaches the target just as
                // the arc returns to zero.
                Vector3 newPosition = Vector2.Lerp(oldPosition, targetPosition, timer / totalTime);
                newPosition.z = oldPosZ;
                // Height added above the straight line, v*t + g*t*t/2, which is zero at the start
                // and at the end; with the numbers above it peaks at 0.3125 when t is 0.25.
                newPosition.y += ParabolicCurve(verticalVelocity, gravity, timer);
                transform.position = newPosition;
                timer += Time.deltaTime;
                yield return null;
            }
            isMoving = false;
            onMoveFinished.Invoke();
        }

        float ParabolicCurve(float velocity, float gravity, float timePosition)
        {
            // Past the flight time the offset is held at zero, so the last frames sit on the
            // straight line and can reach the target exactly.
            if (timePosition >= ParabolicTime(velocity, gravity))
            {
                return 0;
            }
            return velocity * timePosition + 0.5f * gravity * timePosition * timePosition;
        }

        float ParabolicTime(float velocity, float gravity)
        {
            // When velocity and gravity have the same sign the curve never returns to the start
            // height, so the time is infinite; from _ParabolicTo this happens only for a negative
            // time.
            if (velocity * gravity > 0) { return float.PositiveInfinity; }
            return 2 * Mathf.Abs(velocity / gravity);
        }

        void Start()
        {
            if (playOnStart) { ParabolicTo(targetPosition, time, gravity); }
        }
    }
}
