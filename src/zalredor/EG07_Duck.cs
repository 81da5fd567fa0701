/*
 * A duck that keeps crossing from its start to targetPosition at a random speed, using a random
 * one of two clips. ReStart is added as a listener to moveTo.onMoveFinished, so each finished
 * crossing starts another. Clicking shows the next number at the duck, plays a sound and restarts
 * it.
 */
using UnityEngine;

namespace zalredor
{
    public class EG07_Duck : MonoBehaviour
    {
        private const string animation1 = "7_4";
        private const string animation2 = "7_5";
        public EG07_Numbers numbers;
        public DragonBones.UnityArmatureComponent dragonbone;
        public IMoveTo moveTo;
        public float maxMoveSpeed;
        public float minMoveSpeed;
        public AudioClip audioEffect;
        private float moveSpeed;
        public Vector2 targetPosition;
        private Vector2 orgPosition;
        private string[] animations;

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetPosition);
        }

        private void Start()
        {
            animations = new string[] { animation1, animation2 };
            orgPosition = transform.position;
            moveTo.onMoveFinished.AddListener(ReStart);
            ReStart();
        }

        public void ReStart()
        {
            moveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
            dragonbone.animation.Play(animations[Random.Range(0, animations.Length)], -1);
            transform.position = orgPosition;
            // Duration is distance over speed: 10 units at a speed drawn from 2 to 5 take 2 to 5
            // s. minMoveSpeed must be above 0.
            moveTo.MoveTo(targetPosition, Vector2.Distance(orgPosition, targetPosition) / moveSpeed,
                IMoveTo.Mode.World);
        }

        private void OnMouseDown()
        {
            numbers.ShowNumber(transform.position);
            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
            ReStart();
        }
    }
}
