/*
 * A draggable rag that the house treats as a reset to white. Pressing sets the Pick bool and makes
 * the body kinematic, and dragging keeps the grab offset under the pointer. Releasing throws the
 * rag back to its starting position along a parabola and makes the body static.
 */
using UnityEngine;

namespace zalredor
{
    public class EG01_Rag : MonoBehaviour
    {

        public Animator         animator;

        public IParabolicTo     parabolicTo;

        public Rigidbody2D      rigidbody;

        private Vector2         orgPosition;

        private Vector2         offset;

        private int boolHash = Animator.StringToHash("Pick");

        void Start()
        {
            orgPosition = transform.position;
        }

        void OnMouseDown()
        {
            animator.SetBool(boolHash, true);

            offset = (Vector2)(transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition));

            rigidbody.bodyType = RigidbodyType2D.Kinematic;
        }

        void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }

        void OnMouseUp()
        {
            animator.SetBool(boolHash, false);

            parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);

            rigidbody.bodyType = RigidbodyType2D.Static;
        }

    }
}
