/*
 * A draggable spoon: pressing sets the Animator bool Get, dragging follows the pointer, and
 * releasing clears the bool and throws the spoon back to its start along a parabola. Hit counts a
 * strike on the wolf only while the wolf is hitable and hitPoint lies within hitRange of
 * targetPoint.
 */
using UnityEngine;

namespace zalredor
{
    public class EG05_Spoon : MonoBehaviour
    {
        public EG05_Wolf wolf;
        public Animator animator;
        public IParabolicTo parabolicTo;
        public Transform hitPoint;
        public Transform targetPoint;
        public float hitRange;
        public ParticleSystem effectHit;
        public AudioClip audioEffect;
        private Vector2 orgPosition;
        private int boolHash = Animator.StringToHash("Get");

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(hitPoint.position, 0.1f);
            Gizmos.DrawSphere(targetPoint.position, 0.1f);
            Gizmos.DrawWireSphere(hitPoint.position, hitRange);
        }

        private void Start()
        {
            orgPosition = transform.position;
        }

        private void OnMouseDown()
        {
            animator.SetBool(boolHash, true);
        }

        private void OnMouseUp()
        {
            animator.SetBool(boolHash, false);
            // The arc reuses the time and gravity already set on parabolicTo.
            parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);
        }

        private void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        private void Hit()
        {
            // Outside the wolf's hitable window the strike is ignored even when the points
            // overlap, so no particles or sound play.
            if (!wolf.IsHitable)
            {
                return;
            }
            if (Vector2.Distance(hitPoint.position, targetPoint.position) < hitRange)
            {
                wolf.Hited();
                effectHit.Emit(20);
                AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
            }
        }
    }
}
