/*
 * A draggable plunger that becomes the tiger's tail. Pressing sets the Pick bool and dragging
 * keeps the grab offset. On release, if the plunger is within range of targetPosition, it plays
 * its sound, tells the tiger to attach the tail and hides itself; otherwise it is thrown back to
 * its start along a parabola.
 */
using UnityEngine;

namespace zalredor
{
    public class EG04_Plunger : MonoBehaviour
    {

        public Animator         animator;

        public EG04_TigerTail   tiger;

        public IParabolicTo     parabolicTo;

        public Vector2          targetPosition;

        public float            range;

        public AudioClip        audioEffect;

        private Vector2         offset;

        private Vector2         orgPosition;

        private int boolHash = Animator.StringToHash("Pick");

        /// <summary>
        /// Editor-only circle showing the drop zone.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(targetPosition, range);
        }

        void Start()
        {
            orgPosition = transform.position;
        }

        void OnMouseDown()
        {
            animator.SetBool(boolHash, true);

            offset = (Vector2)(transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }

        void OnMouseUp()
        {
            animator.SetBool(boolHash, false);

            // Only the release point counts; passing through the zone while dragging does nothing.
            if (Vector2.Distance(transform.position, targetPosition) < range)
            {
                SetTail();
            }
            else
            {
                parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);
            }
        }

        void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }

        public void SetTail()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);

            tiger.SetTail();
            // The attach coroutine runs on the tiger's own component, so hiding this object right
            // after does not stop it.
            gameObject.SetActive(false);
        }

    }
}
