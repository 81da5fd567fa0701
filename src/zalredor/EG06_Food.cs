/*
 * Food the player drags to the donkey: grabbing raises its sorting order and keeps the grab
 * offset. Releasing within range of targetPoint while the donkey is not acting hands it to Eat;
 * any other drop restores the order and arcs the food back to its start.
 */
using UnityEngine;

namespace zalredor
{
    public class EG06_Food : MonoBehaviour
    {
        public EG06_Donkey donkey;
        /// <summary>
        /// 食物部件
        /// </summary>
        public SpriteRenderer spriteRenderer;
        public IParabolicTo parabolicTo;
        public Transform targetPoint;
        public float range;
        public int dragOrder;
        private Vector2 offset;
        private Vector2 orgPosition;
        private int orgOrder;

        private void Start()
        {
            orgPosition = transform.position;
            orgOrder = spriteRenderer.sortingOrder;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(targetPoint.position, range);
        }

        private void OnMouseDown()
        {
            // Example: food at (2, 1) grabbed at (1.5, 1) gives an offset of (0.5, 0), so it does
            // not jump to center on the pointer.
            offset = transform.position - (Vector3)(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            spriteRenderer.sortingOrder = dragOrder;
        }

        private void OnMouseUp()
        {
            if(Vector2.Distance(targetPoint.position, transform.position) < range && !donkey.IsActing)
            {
                donkey.Eat(gameObject);
            }
            else
            {
                spriteRenderer.sortingOrder = orgOrder;
                parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);
            }
        }

        private void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }
    }
}
