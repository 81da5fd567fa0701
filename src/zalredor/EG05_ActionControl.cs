/*
 * Every few seconds picks one event at random: the wolf appears with probability wolfChance, and
 * otherwise the mon appears.
 */
using UnityEngine;

namespace zalredor
{
    public class EG05_ActionControl : MonoBehaviour
    {
        public EG05_Wolf wolf;
        public EG05_Mon mon;
        /// <summary>
        /// 狼事件发生概率
        /// </summary>
        public float wolfChance;
        public float minDuration;
        public float maxDuration;
        private float timer;
        /// <summary>
        /// The first event fires after 5 seconds; each later wait is drawn from minDuration to
        /// maxDuration.
        /// </summary>
        private float currentDuration = 5f;

        private void ActionPlay()
        {
            // A wolfChance of 0 or below never picks the wolf.
            if (Random.value < wolfChance)
            {
                wolf.Appear();
            }
            else
            {
                mon.Appear();
            }
        }

        private void Update()
        {
            if (timer < currentDuration)
            {
                timer += Time.deltaTime;
            }
            else
            {
                ActionPlay();
                timer = 0f;
                currentDuration = Random.Range(minDuration, maxDuration);
            }
        }
    }
}
