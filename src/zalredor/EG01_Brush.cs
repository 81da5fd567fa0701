/*
 * A draggable paint brush. Pressing sets the Pick bool and makes the body kinematic, so it follows
 * transform moves instead of physics. Dragging keeps the grab offset under the pointer. Releasing
 * throws the brush back to its start along a parabola and makes the body static. Its Color is set
 * by buckets and read by the house, and setting it also swaps the displayed sprite.
 */
using UnityEngine;

namespace zalredor
{
    public class EG01_Brush : MonoBehaviour
    {

        public enum ColorType
        {
            White,
            Red,
            Blue,
            Yellow
        }

        public Animator         animator;

        public SpriteRenderer   spriteRenderer;
        public Sprite           spriteWhite;
        public Sprite           spriteRed;
        public Sprite           spriteBlue;
        public Sprite           spriteYellow;

        public IParabolicTo     parabolicTo;

        public Rigidbody2D rigidbody;

        private ColorType       color;
        /// <summary>
        /// The setter swaps the sprite before storing the value. A value outside the four cases
        /// leaves the sprite unchanged but is still stored.
        /// </summary>
        public ColorType        Color
        {
            get
            {
                return color;
            }
            set
            {
                switch (value)
                {
                    case ColorType.White:
                        spriteRenderer.sprite = spriteWhite;
                        break;
                    case ColorType.Red:
                        spriteRenderer.sprite = spriteRed;
                        break;
                    case ColorType.Blue:
                        spriteRenderer.sprite = spriteBlue;
                        break;
                    case ColorType.Yellow:
                        spriteRenderer.sprite = spriteYellow;
                        break;
                }

                color = value;
            }
        }

        private Vector2         orgPosition;

        private Vector2         offset;

        private int boolHash = Animator.StringToHash("Pick");

        void Start()
        {
            // Recorded once, so the return point is where the brush sat when the scene started.
            orgPosition = transform.position;
        }

        void OnMouseDown()
        {
            animator.SetBool(boolHash, true);

            // The offset between the pivot and the pointer stops the pivot from snapping to the
            // cursor when a drag begins.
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
