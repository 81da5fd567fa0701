/*
 * A letter that slides between its start position and targetPosition over moveTo.time through
 * PopUp and PopBack, and on click plays a sound and fires the Animator trigger Click. SpriteLetter
 * lets callers swap the letter's sprite.
 */
using UnityEngine;

namespace zalredor
{
    public class EG09_Letter : MonoBehaviour
    {
        public Animator animator;
        public IMoveTo moveTo;
        /// <summary>
        /// 信件
        /// </summary>
        public SpriteRenderer spriteLetter;
        public Vector2 targetPosition;
        public AudioClip audioEffect;
        private Vector2 orgPosition;
        private int triggerHash = Animator.StringToHash("Click");

        public Sprite SpriteLetter
        {
            get { return spriteLetter.sprite; }
            set { spriteLetter.sprite = value; }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetPosition);
        }

        private void Start()
        {
            // PopBack returns to this point, so the position the letter has when Start runs is its
            // rest position.
            orgPosition = transform.position;
        }

        public void PopUp()
        {
            moveTo.MoveTo(targetPosition, moveTo.time, IMoveTo.Mode.World);
        }
        
        public void PopBack()
        {
            moveTo.MoveTo(orgPosition, moveTo.time, IMoveTo.Mode.World);
        }

        private void OnMouseDown()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
            animator.SetTrigger(triggerHash);
        }
    }
}
