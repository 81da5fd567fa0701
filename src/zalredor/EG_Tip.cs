/*
 * Starts a hint on the given TipHand when this component starts. The hint is a parabolic or
 * straight swipe between the from and to transforms' positions, using this component's time,
 * repeat count and delays; gravity is used only for the parabolic kind. Tip can be called again to
 * restart the hint, because TipHand stops any running hint first.
 */
using UnityEngine;

namespace zalredor
{
    public class EG_Tip : MonoBehaviour
    {
        public TipHand tipHand;
        public TipType type;
        public Transform from;
        public Transform to;
        public float time = 1f;
        public float gravity = -10f;
        public int times = -1;
        public float startDelay;
        public float loopDelay;

        public enum TipType { Parabolic, Line }

        void Start()
        {
            Tip();
        }

        public void Tip()
        {
            switch (type)
            {
                case TipType.Parabolic:
                    tipHand.TipSlideParabolic(from.position, to.position, time, gravity, times, startDelay, loopDelay);
                    break;
                case TipType.Line:
                    tipHand.TipSlideLine(from.position, to.position, time, times, startDelay, loopDelay);
                    break;
            }
        }
    }
}
