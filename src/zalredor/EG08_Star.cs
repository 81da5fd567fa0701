/*
 * A star that cycles idle clips every 3 s until clicked. A click stops the cycling, moves the star
 * to endOrder, plays its click clip and a sound, and throws it downward along a parabola.
 */
using UnityEngine;

namespace zalredor
{
    public class EG08_Star : MonoBehaviour
    {
        private const string standAnimation = "star_stand";
        private const string danceAnimation = "star_dance";
        private const string blinkAnimation = "star_blink";
        private const string clickAnimation = "star_click";
        public DragonBones.UnityArmatureComponent dragonbone;
        public IParabolicTo parabolicTo;
        public int startOrder;
        public int endOrder;
        /// <summary>
        /// 音效
        /// </summary>
        public AudioClip audioEffect;
        private string[] animations;

        public int SortingOrder
        {
            get { return dragonbone.sortingOrder; }
            set { dragonbone.sortingOrder = value; }
        }

        private void Start()
        {
            animations = new string[] { standAnimation, danceAnimation, blinkAnimation };
            // Repeats from time 0, so a clip is chosen at once; CancelInvoke on click keeps a
            // later tick from replacing the click clip.
            InvokeRepeating("ChangeAnimation", 0f, 3f);
        }

        void ChangeAnimation()
        {
            dragonbone.animation.Play(animations[Random.Range(0, animations.Length)], -1);
        }

        private void OnMouseDown()
        {
            CancelInvoke();
            SortingOrder = endOrder;
            dragonbone.animation.Play(clickAnimation, -1);
            // The int Random.Range excludes 1 and gives -1 or 0, so the target is 2 units left or
            // straight down, 7 units below.
            parabolicTo.ParabolicTo(transform.position + new Vector3(Random.Range(-1, 1) * 2, -7f, 0f), parabolicTo.time, parabolicTo.gravity);
            AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
        }
    }
}
