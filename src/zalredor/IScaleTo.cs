/*
 * Scales this transform's local x and y to a target over a set time while keeping z, and then
 * fires onScaleFinished. ScaleTo stops any running scale first, and m_PlayOnStart runs it on Start
 * with the inspector values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace zalredor
{
    public class IScaleTo : MonoBehaviour
    {
        public Vector2 m_TargetScale;
        public float m_Time = 0.5f;
        public bool m_PlayOnStart;

        public UnityEvent onScaleFinished = new UnityEvent();

        bool isScaling = false;
        public bool IsScaling { get { return isScaling; } }

        IEnumerator currentScaleCoroutine;

        public void ScaleTo(Vector2 targetScale, float time)
        {
            if (isScaling) { StopCoroutine(currentScaleCoroutine); }
            currentScaleCoroutine = _ScaleTo(targetScale, time);
            StartCoroutine(currentScaleCoroutine);
        }

        IEnumerator _ScaleTo(Vector2 targetScale, float time)
        {
            isScaling = true;
            float timer = 0;
            float oldScaleZ = transform.localScale.z;
            Vector2 oldScale = transform.localScale;
            // Runs until the scale equals the target; Vector3.Lerp clamps its t at 1, so once
            // timer reaches time the scale lands on the target and the loop ends.
            while (targetScale != (Vector2)transform.localScale)
            {
                // The Vector2 values become Vector3 with z 0 for the Lerp, which is why z is put
                // back on the next line.
                Vector3 newScale = Vector3.Lerp(oldScale, targetScale, timer / time);
                newScale.z = oldScaleZ;
                transform.localScale = newScale;
                timer += Time.deltaTime;
                yield return null;
            }
            isScaling = false;
            onScaleFinished.Invoke();
        }

        void Start()
        {
            if (m_PlayOnStart) { ScaleTo(m_TargetScale, m_Time); }
        }
    }
}
