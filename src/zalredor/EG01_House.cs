/*
 * A house whose sprite color fades toward a target chosen by what touches its trigger. A brush
 * sets the target to the color matching its ColorType, and a rag sets it back to white. Each
 * contact restarts a one-second fade run in Update.
 */
using UnityEngine;

namespace zalredor
{
    public class EG01_House : MonoBehaviour
    {
        public SpriteRenderer   spriteRenderer;
        public Color            white;
        public Color            Red;
        public Color            Blue;
        public Color            Yellow;

        private Color           targetColor;

        private float           timer;
        private float           time = 1;

        /// <summary>
        /// The fade starts with timer 0, so the first second after start also fades toward white.
        /// </summary>
        void Start()
        {
            targetColor = white;
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            EG01_Brush brush = collision.gameObject.GetComponent<EG01_Brush>();
            if (brush != null)
            {
                switch (brush.Color)
                {
                    case EG01_Brush.ColorType.White:
                        targetColor = white;
                        break;
                    case EG01_Brush.ColorType.Red:
                        targetColor = Red;
                        break;
                    case EG01_Brush.ColorType.Blue:
                        targetColor = Blue;
                        break;
                    case EG01_Brush.ColorType.Yellow:
                        targetColor = Yellow;
                        break;
                }
                timer = 0;
            }
            else
            {
                EG01_Rag rag = collision.gameObject.GetComponent<EG01_Rag>();
                if (rag != null)
                {
                    targetColor = white;
                    timer = 0;
                }
            }
        }

        void Update()
        {
            // Each frame lerps from the current color by timer/time, so the step grows as the fade
            // goes on. At timer 0 nothing changes, at 0.5 the color moves halfway to the target,
            // and once timer reaches 1 updates stop.
            if (timer < time)
            {
                spriteRenderer.color = Color.Lerp(spriteRenderer.color, targetColor, timer / time);
                timer += Time.deltaTime;
            }
        }

    }
}
