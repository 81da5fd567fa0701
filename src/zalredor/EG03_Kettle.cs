/*
 * A draggable watering kettle. Pressing sets the Pick bool and dragging keeps the grab offset, and
 * releasing throws the kettle back to its start along a parabola. Every frame, Update sets the
 * Open bool from whether the kettle is within range of targetPosition. PlayEffect and StopEffect
 * start and stop the water sound and particles, and ShowRainbow triggers the rainbow.
 */
using UnityEngine;
using DragonBones;

namespace zalredor
{
    public class EG03_Kettle : MonoBehaviour
    {

        public Vector2              targetPosition;

        public EG03_Rainbow         rainbow;

        public float                range;

        public Animator             animator;

        public IParabolicTo         parabolicTo;

        public ParticleSystem       effectWater;

        public AudioClip            audioEffectWater;

        private Vector2             orgPosition;

        private Vector2             offset;

        private int boolHash = Animator.StringToHash("Pick");

        private int openHash = Animator.StringToHash("Open");

        /// <summary>
        /// Draws the target circle in the editor so range can be tuned visually.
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

        void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }

        void OnMouseUp()
        {
            animator.SetBool(boolHash, false);
            parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);
        }

        void OnEntry()
        {
            animator.SetBool(openHash, true);

        }

        void OnExit()
        {
            animator.SetBool(openHash, false);
        }

        void PlayEffect()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioEffectWater);
            effectWater.Play();
        }

        void StopEffect()
        {
            AudioPlayer.GetInstance().StopAudio(this);
            effectWater.Stop();
        }

        void ShowRainbow()
        {
            rainbow.OnInteract();
        }

        void Update()
        {
            // Open is set on every frame, not only when the kettle crosses the edge. The test is
            // strict, so a kettle exactly at range counts as outside.
            if (Vector2.Distance(transform.position, targetPosition) < range)
            {
                OnEntry();
            }
            else
            {
                OnExit();
            }
        }

    }
}
