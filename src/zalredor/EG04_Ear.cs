/*
 * A draggable tiger ear. Pressing sets the Pick bool and dragging keeps the grab offset. On
 * release, if the ear is within range of targetPosition, it plays its sound, tells the tiger to
 * attach the ear and hides itself; otherwise it is thrown back to its start along a parabola.
 */
using UnityEngine;

namespace zalredor
{
    public class EG04_Ear : MonoBehaviour
    {

        public Animator         animator;

        public EG04_TigerEar    tiger;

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
                SetEar();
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

        public void SetEar()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);

            tiger.SetEar();
            // The attach coroutine runs on the tiger's own component, so hiding this object right
            // after does not stop it.
            gameObject.SetActive(false);
        }

    }
}
