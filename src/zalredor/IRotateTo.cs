/*
 * Turns this transform about z from its current angle to an absolute rotationAngle over a set
 * time, and then fires onRotateFinished. RotateTo stops any running turn before starting the new
 * one, and playOnStart runs it with the inspector values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace zalredor
{
    public class IRotateTo : MonoBehaviour
    {
        public float rotationAngle = 360;
        public float time = 0.5f;
        public bool playOnStart;

        public UnityEvent onRotateFinished = new UnityEvent();

        bool isRotating = false;
        public bool IsRotating { get { return isRotating; } }

        IEnumerator currentRotateCoroutine;

        public void RotateTo(float rotationAngle, float time)
        {
            if (isRotating) { StopCoroutine(currentRotateCoroutine); }
            currentRotateCoroutine = _RotateTo(rotationAngle, time);
            StartCoroutine(currentRotateCoroutine);
        }

        IEnumerator _RotateTo(float rotationAngle, float time)
        {
            isRotating = true;
            float timer = 0;
            float oldEulerAngleZ = transform.eulerAngles.z;
            Vector3 newEulerAngle = transform.eulerAngles;
            while (timer < time)
            {
                timer += Time.deltaTime;
                // The timer is advanced before the Lerp, so the last frame reaches t >= 1 and Lerp
                // clamps to exactly rotationAngle. eulerAngles.z reads back between 0 and 360, so
                // from 350 a target of 0 sweeps back through 350 degrees rather than 10.
                newEulerAngle.z = Mathf.Lerp(oldEulerAngleZ, rotationAngle, timer / time);
                transform.eulerAngles = newEulerAngle;
                yield return null;
            }
            isRotating = false;
            onRotateFinished.Invoke();
        }

        void Start()
        {
            if (playOnStart) { RotateTo(rotationAngle, time); }
        }
    }
}
