/*
 * A wolf that peeks out along one of several configured paths and can be struck during its taunt.
 * Appear picks a path, moves to its end in 1 s, smiles once, knocks five times and retreats. Hited
 * interrupts that with hurt and cry clips, makes the rabbit laugh and retreats to the same path
 * start. Both share currentAction, so starting one stops the other.
 */
using System.Collections;
using UnityEngine;

namespace zalredor
{
    public class EG05_Wolf : MonoBehaviour
    {
        /// <summary>
        /// A path runs from startPosition to startPosition plus direction; direction is an offset,
        /// not an end point.
        /// </summary>
        [System.Serializable]
        public class Curve
        {
            public Vector2 startPosition;
            public Vector2 direction;
        }

        private const string normalAnimation = "5_6";
        private const string smileAnimation = "5_7";
        private const string knockAnimation = "5_8";
        private const string hurtAnimation = "5_9";
        private const string cryAnimation = "5_11";
        public DragonBones.UnityArmatureComponent dragonbone;
        public EG05_Rabbit rabbit;
        public IMoveTo moveTo;
        public Curve[] curves;
        private Curve currentCurve;
        private bool isHitable;
        private IEnumerator currentAction;

        public bool IsHitable
        {
            get { return isHitable; }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            if (curves == null)
            {
                return;
            }
            for (int x = 0; x < curves.Length; x++)
            {
                Gizmos.DrawLine(curves[x].startPosition,
                    curves[x].startPosition + curves[x].direction);
            }
        }

        public void Appear()
        {
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            currentAction = _Appear();
            StartCoroutine(currentAction);
        }

        private IEnumerator _Appear()
        {
            // The int Random.Range excludes its upper bound, so any drawn index is valid, but an
            // empty curves array yields 0 and the lookup throws.
            currentCurve = curves[Random.Range(0, curves.Length)];
            isHitable = false;
            transform.position = currentCurve.startPosition;
            dragonbone.animation.Play(normalAnimation, -1);
            moveTo.MoveTo(currentCurve.startPosition + currentCurve.direction, 1f, IMoveTo.Mode.World);
            while (moveTo.IsMoving)
            {
                yield return null;
            }
            // The wolf is hitable only from arrival until the knock clip ends.
            isHitable = true;
            dragonbone.animation.Play(smileAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            dragonbone.animation.Play(knockAnimation, 5);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            isHitable = false;
            dragonbone.animation.Play(normalAnimation, -1);
            moveTo.MoveTo(currentCurve.startPosition, 1f, IMoveTo.Mode.World);
        }

        /// <summary>
        /// 被鹰匙击中
        /// </summary>
        public void Hited()
        {
            if (currentAction != null)
            {
                StopCoroutine(currentAction);
            }
            currentAction = _Hited();
            StartCoroutine(currentAction);
        }

        private IEnumerator _Hited()
        {
            // Cleared first so the spoon cannot strike again during the hurt reaction.
            isHitable = false;
            dragonbone.animation.Play(hurtAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            rabbit.Laugh();
            dragonbone.animation.Play(cryAnimation, -1);
            yield return new WaitForSeconds(1f);
            // currentCurve is set by the time the spoon can call Hited, since isHitable only turns
            // true in _Appear after a path is chosen and the spoon strikes only while it is true.
            moveTo.MoveTo(currentCurve.startPosition, 1.5f, IMoveTo.Mode.World);
        }
    }
}
