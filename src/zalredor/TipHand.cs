/*
 * Shows an on-screen hand that demonstrates a tap or a swipe, optionally repeating with delays.
 * Each public Tip call first runs Stop, which ends the current coroutine, the click effect and
 * both movers. It then starts one loop coroutine kept in currentCoroutine, so only one hint runs
 * at a time. Swipes move this object through IParabolicTo or IMoveTo and, while the mover reports
 * IsMoving, emit trail particles turned along the motion. The GameObject overloads read the
 * target's position again on each repeat.
 */
using UnityEngine;
using System.Collections;

namespace zalredor
{
    [RequireComponent(typeof(IParabolicTo))]
    [RequireComponent(typeof(IMoveTo))]
    public class TipHand : MonoBehaviour
    {
        public GameObject hand;
        public Animator handAnimator;
        public IParabolicTo parabolicTo;
        public IMoveTo moveTo;
        public ParticleSystem effectClick;
        public ParticleSystem effectTrail;
        /// <summary>
        /// The loop coroutine of the running hint, kept so Stop can end it.
        /// </summary>
        IEnumerator currentCoroutine;
        /// <summary>
        /// True from the start of a loop coroutine until its repeats end or Stop clears it.
        /// </summary>
        bool isActing = false;
        public bool IsActing { get { return isActing; } }

        public float emitDelay = 0.1f;
        public Color emitColor;
        /// <summary>
        /// The 0.2 s pause before and after each swipe, made once and shared.
        /// </summary>
        WaitForSeconds shortDelay = new WaitForSeconds(0.2f);

        public static TipHand GetInstance() { return _instance; }
        static TipHand _instance = null;

        /// <summary>
        /// Keeps the first instance; a later TipHand destroys its whole GameObject and does not
        /// replace the stored instance.
        /// </summary>
        void Awake()
        {
            if (_instance != null) { Destroy(this.gameObject); }
            else { _instance = this; }
        }

        /// <summary>
        /// Can be called with nothing running: the null check covers a TipHand that never started a
        /// hint, and each mover's Stop does nothing when it is not moving.
        /// </summary>
        public void Stop()
        {
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            isActing = false;
            effectClick.Stop();
            effectClick.Clear();
            hand.SetActive(false);
            parabolicTo.Stop();
            moveTo.Stop();
        }

        /// <summary>
        /// A tap hint at a fixed point; time is how long each tap shows, and times is the repeat
        /// count, where a negative value repeats until stopped.
        /// </summary>
        public void TipClick( Vector2 position, float time = -1, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipClickCoroutine(position, time, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        public void TipClick( GameObject go, float time = -1, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipClickCoroutine(go, time, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        /// <summary>
        /// Waits startDelay once and then runs each tap followed by loopDelay, so loopDelay also
        /// follows the last tap.
        /// </summary>
        IEnumerator _TipClickCoroutine( Vector2 position, float time = -1, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            // With times < 0 the loop never ends, and isActing stays true until Stop or another
            // hint ends this one.
            for (int i = 0; times < 0 || i < times; i++)
            {
                yield return _TipClick(position, time);
                yield return delay;
            }
            isActing = false;
        }

        IEnumerator _TipClickCoroutine( GameObject go, float time = -1, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            for (int i = 0; times < 0 || i < times; i++)
            {
                // The target's position is read at the start of each repeat, so the tap follows
                // the object if it moves.
                yield return _TipClick(go.transform.position, time);
                yield return delay;
            }
            isActing = false;
        }

        /// <summary>
        /// Places this object at position, shows the hand with its Click animator flag and plays
        /// the click effect, then undoes these after time seconds. With time at zero or below it
        /// waits forever, so the outer loop never moves on until Stop.
        /// </summary>
        IEnumerator _TipClick(Vector2 position, float time = -1)
        {
            hand.SetActive(true);
            handAnimator.SetBool("Click", true);
            transform.position = position;
            effectClick.Play();
            if (time > 0f) { yield return new WaitForSeconds(time); }
            else { while (true) { yield return null;} }
            handAnimator.SetBool("Click", false);
            effectClick.Stop();
            hand.SetActive(false);
        }

        /// <summary>
        /// A swipe along an arc from from to to; gravity shapes the height as in IParabolicTo, and
        /// times, startDelay and loopDelay work as in TipClick.
        /// </summary>
        public void TipSlideParabolic( Vector2 from, Vector2 to, float time, float gravity, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipSlideParabolicCoroutine(from, to, time, gravity, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        public void TipSlideParabolic( GameObject go, Vector2 to, float time, float gravity, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipSlideParabolicCoroutine(go, to, time, gravity, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        IEnumerator _TipSlideParabolicCoroutine( Vector2 from, Vector2 to, float time, float gravity, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            for (int i = 0; times < 0 || i < times; i++)
            {
                yield return _TipSlideParabolic(from, to, time, gravity);
                yield return delay;
            }
            isActing = false;
        }

        IEnumerator _TipSlideParabolicCoroutine( GameObject go, Vector2 to, float time, float gravity, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            for (int i = 0; times < 0 || i < times; i++)
            {
                yield return _TipSlideParabolic(go.transform.position, to, time, gravity);
                yield return delay;
            }
            isActing = false;
        }

        /// <summary>
        /// One swipe: the hand appears at the start and waits 0.2 s, then IParabolicTo carries this
        /// object to the target while one trail particle is emitted every emitDelay seconds. The
        /// hand hides 0.2 s after the move ends.
        /// </summary>
        IEnumerator _TipSlideParabolic(Vector2 from, Vector2 to, float time, float gravity)
        {
            hand.SetActive(true);
            transform.position = from;
            yield return shortDelay;
            parabolicTo.ParabolicTo(to, time, gravity);
            // Seeded from the trail's position; later samples take this transform's position.
            Vector2 lastPosition = effectTrail.transform.position;
            WaitForSeconds emitWait = new WaitForSeconds(emitDelay);
            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            // One emitDelay passes before the first sample, so the mover has time to change the
            // position.
            yield return emitWait;
            while (parabolicTo.IsMoving)
            {
                Vector2 direction = (Vector2)transform.position - lastPosition;
                lastPosition = transform.position;
                // LookRotation with forward along z and up along the motion turns about z so up
                // points the way the hand travels; the angle is then negated. Example: moving
                // straight right gives a z angle of 270, so the rotation is -270.
                emitParams.rotation = -Quaternion.LookRotation(Vector3.forward, direction.normalized).eulerAngles.z;
                emitParams.startColor = emitColor;
                effectTrail.Emit(emitParams, 1);
                yield return emitWait;
            }
            yield return shortDelay;
            hand.SetActive(false);
        }

        public void TipSlideLine( Vector2 from, Vector2 to, float time, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipSlideLineCoroutine(from, to, time, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        public void TipSlideLine(GameObject go, Vector2 to, float time, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            Stop();
            currentCoroutine = _TipSlideLineCoroutine(go, to, time, times, startDelay, loopDelay);
            StartCoroutine(currentCoroutine);
        }

        IEnumerator _TipSlideLineCoroutine( Vector2 from, Vector2 to, float time, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            for (int i = 0; times < 0 || i < times; i++)
            {
                yield return _TipSlideLine(from, to, time);
                yield return delay;
            }
            isActing = false;
        }

        IEnumerator _TipSlideLineCoroutine( GameObject go, Vector2 to, float time, int times = -1, float startDelay = 0, float loopDelay = 0)
        {
            isActing = true;
            WaitForSeconds delay = new WaitForSeconds(loopDelay);
            if (startDelay > 0f) { yield return new WaitForSeconds(startDelay); }
            for (int i = 0; times < 0 || i < times; i++)
            {
                yield return _TipSlideLine(go.transform.position, to, time);
                yield return delay;
            }
            isActing = false;
        }


        /// <summary>
        /// The same steps as _TipSlideParabolic, with a straight move in place of the arc.
        /// </summary>
        IEnumerator _TipSlideLine( Vector2 from, Vector2 to, float time)
        {
            hand.SetActive(true);
            transform.position = from;
            yield return shortDelay;
            // World space is used because this object's position was set in world space above;
            // time is the whole swipe's duration.
            moveTo.MoveTo(to, time, IMoveTo.Mode.World);
            Vector2 lastPosition = effectTrail.transform.position;
            WaitForSeconds emitWait = new WaitForSeconds(this.emitDelay);
            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            yield return emitWait;
            while (moveTo.IsMoving)
            {
                Vector2 direction = (Vector2)transform.position - lastPosition;
                lastPosition = transform.position;
                emitParams.rotation = -Quaternion.LookRotation(Vector3.forward, direction.normalized).eulerAngles.z;
                emitParams.startColor = emitColor;
                effectTrail.Emit(emitParams, 1);
                yield return emitWait;
            }
            yield return shortDelay;
            hand.SetActive(false);
        }

        /// <summary>
        /// Unlike the other calls, this returns the coroutine for the caller to run, does not call
        /// Stop and does not set isActing. It swipes along each pair of neighbouring points in
        /// turn, and with fewer than two points it does nothing.
        /// </summary>
        public IEnumerator TipSlideCurve(float time, params Vector2[] points)
        {
            for (int i = 0; i + 1 < points.Length; i++)
            {
                // Each segment gets time divided by the point count, not by the segment count:
                // with 3 points and time 3 there are 2 segments of 1 s each, plus the 0.2 s pauses
                // and emit waits.
                yield return _TipSlideLine(points[i], points[i + 1], time / points.Length);
            }
        }
    }
}
