/*
 * A draggable flower gun. Pressing sets the Shoot bool and dragging moves the gun with the pointer
 * at the grab offset. Releasing clears Shoot and throws the gun back to its start along a
 * parabola. EmitFlower spawns a random flower prefab at the muzzle, fires it, and bursts muzzle
 * particles.
 */
using UnityEngine;

namespace zalredor
{
    public class EG03_Gun : MonoBehaviour
    {
        public Animator                 animator;

        public IParabolicTo             parabolicTo;

        public EG03_Flower[]            flowerPrefabs;

        public Transform                gunPoint;

        public ParticleSystem           gunFire;

        public AudioClip                audioEffectFire;

        private Vector2                 offset;

        private Vector2                 orgPosition;

        private int shootHash = Animator.StringToHash("Shoot");

        void Start()
        {
            orgPosition = transform.position;
        }

        void OnMouseDown()
        {
            OnShoot();
            offset = (Vector2)(transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }

        void OnMouseUp()
        {
            OffShoot();
            parabolicTo.ParabolicTo(orgPosition, parabolicTo.time, parabolicTo.gravity);
        }

        void OnMouseDrag()
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }

        void OnShoot()
        {
            animator.SetBool(shootHash, true);
        }

        void OffShoot()
        {
            animator.SetBool(shootHash, false);
        }

        void EmitFlower()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioEffectFire);

            EG03_Flower flower = GameObject.Instantiate<EG03_Flower>(flowerPrefabs[Random.Range(0, flowerPrefabs.Length)], gunPoint.position, Quaternion.identity);
            // The impulse points up and to the left, scaled by 1 to 3, giving a strength between
            // about 1.41 and 4.24.
            flower.Fire(new Vector2(-1, 1) * Random.Range(1f, 3f));

            // The int overload excludes its upper bound, so 10 to 14 particles are emitted.
            gunFire.Emit(Random.Range(10, 15));
        }

    }
}
