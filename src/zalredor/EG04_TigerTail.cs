/*
 * Plays a tiger's fall reaction on click and then returns it to running; SetTail switches every
 * later run and fall clip to its tail variant. isInteracting blocks new clicks while a reaction
 * plays, and both coroutines wait on DragonBones isPlaying before starting the run clip.
 */
using System.Collections;
using UnityEngine;

namespace zalredor
{
    public class EG04_TigerTail : MonoBehaviour
    {
        private const string runAnimation = "4_6";
        private const string fallAnimation = "4_7";
        private const string runTailAnimation = "4_9";
        private const string fallTailAnimation = "4_10";
        private const string getTailAnimation = "4_8";
        private bool isTailSet;
        private bool isInteracting;
        public DragonBones.UnityArmatureComponent dragonbone;

        private string RunAnimation
        {
            get { return isTailSet ? runTailAnimation : runAnimation; }
        }

        private string FallAnimation
        {
            get { return isTailSet ? fallTailAnimation : fallAnimation; }
        }

        private IEnumerator OnMouseDown()
        {
            // A second click during the fall is ignored, so the fall cannot restart midway.
            if (isInteracting) yield break;
            isInteracting = true;
            dragonbone.animation.Play(FallAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            dragonbone.animation.Play(RunAnimation, -1);
            isInteracting = false;
        }

        public void SetTail()
        {
            StartCoroutine(_SetTail());
        }

        private IEnumerator _SetTail()
        {
            isInteracting = true;
            dragonbone.animation.Play(getTailAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            // Set only after the get-tail clip ends, so the RunAnimation read on the next line is
            // already the tail run.
            isTailSet = true;
            dragonbone.animation.Play(RunAnimation, -1);
            isInteracting = false;
        }
    }
}
