/*
 * A paint bucket. When a brush enters its trigger, it emits 20 particles, plays its sound and
 * gives the brush its color, which also swaps the brush sprite. Other colliders are ignored.
 */
using UnityEngine;

namespace zalredor
{
    public class EG01_Bucket : MonoBehaviour
    {

        public EG01_Brush.ColorType color;

        public ParticleSystem       effect;

        public AudioClip            audioClip;

        void OnTriggerEnter2D(Collider2D collision)
        {
            EG01_Brush brush = collision.gameObject.GetComponent<EG01_Brush>();
            if (brush != null)
            {
                effect.Emit(20);
                AudioPlayer.GetInstance().PlayAudio(this, audioClip);

                brush.Color = color;
            }
        }

    }
}
