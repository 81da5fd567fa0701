/*
 * Animals that fetch pulled carrots. A static pool holds the idle animals, and GetCarrot hands the
 * carrot to a random one. That animal leaves the pool, walks from the nearer start point to just
 * below the carrot and plays its pick-up animation. It then respawns the carrot, carries it back
 * and rejoins the pool. A click during either walk pauses the trip for a drop animation and then
 * resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DragonBones;

namespace zalredor
{
    public class EG02_Animal : MonoBehaviour
    {

        /// <summary>
        /// Animals free to fetch. An animal is removed while it is on an errand and when it is
        /// destroyed, so it cannot be picked twice.
        /// </summary>
        static List<EG02_Animal> animals = new List<EG02_Animal>();

        public enum DirectionType
        {
            Right,
            Left
        }

        public UnityArmatureComponent                dragonbone;

        public string                                walkAnimation;

        public string                                getAnimation;

        public string                                transAnimation;

        public string                                dropAnimation;

        public DirectionType                         defaultDirection;

        public Vector2                               startPosLeft;

        public Vector2                               startPosRight;

        public float                                 moveSpeed;

        public int                                   lowOrder;

        public int                                   hightOrder;

        public GameObject                            gettedCarrot;

        public AudioClip                             audioEffectFall;

        public int SortingOrder
        {
            get
            {
                return dragonbone.sortingOrder;
            }
            set
            {
                dragonbone.sortingOrder = value;
            }
        }

        void Awake()
        {
            animals.Add(this);
        }

        void OnDestroy()
        {
            animals.Remove(this);    
        }

        public static void GetCarrot(EG02_Carrot_S carrot, bool ifHightOrder)
        {
            // With no idle animal, the request is dropped.
            if (animals.Count < 1)
            {
                return;
            }

            animals[Random.Range(0, animals.Count)]._GetCarrot(carrot, ifHightOrder);
        }

        void _GetCarrot(EG02_Carrot_S carrot, bool ifHightOrder)
        {
            moveAction = __GetCarrot(carrot, ifHightOrder);
            StartCoroutine(moveAction);
        }

        IEnumerator                                  moveAction;

        IEnumerator __GetCarrot(EG02_Carrot_S carrot, bool ifHightOrder)
        {
            // Carrots flagged for the high order draw the animal with hightOrder; other carrots
            // use lowOrder.
            if (ifHightOrder)
            {
                SortingOrder = hightOrder;
            }
            else
            {
                SortingOrder = lowOrder;
            }

            Vector2 offset = new Vector2(0, -0.5f);
            // The animal stops half a unit below the carrot's lay-up point.
            Vector2 targetPosition = carrot.layUpPosition + offset;
            animals.Remove(this);

            // Starts from whichever start point is nearer the carrot, and the left point on a tie.
            // E.g. a carrot at (1,0) with left (-5,0) and right (5,0) gives distances 6 and 4, so
            // the right point is used.
            Vector2 startPos = (startPosLeft - carrot.layUpPosition).magnitude > (startPosRight - carrot.layUpPosition).magnitude ?
                startPosRight : startPosLeft;

            SetDirection(startPos, carrot.layUpPosition);
            gettedCarrot.SetActive(false);
            transform.position = startPos;

            dragonbone.animation.Play(walkAnimation);
            // Clicks are accepted only while walking, not during the pick-up animation.
            interactable = true;
            while ((Vector2)transform.position != targetPosition)
            {
                // Plays the walk again if a drop animation replaced it.
                if (dragonbone.animation.lastAnimationName != walkAnimation)
                {
                    dragonbone.animation.Play(walkAnimation);
                }
                // MoveTowards never overshoots, so the position reaches the target exactly and the
                // loop ends.
                transform.position = Vector2.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

                yield return null;
            }

            interactable = false;
            dragonbone.animation.Play(getAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }
            gettedCarrot.SetActive(true);

            carrot.ReBorn();
            SetDirection(transform.position, startPos);
            dragonbone.animation.Play(transAnimation);
            interactable = true;
            while ((Vector2)transform.position != startPos)
            {
                if (dragonbone.animation.lastAnimationName != transAnimation)
                {
                    dragonbone.animation.Play(transAnimation);
                }
                transform.position = Vector2.MoveTowards(transform.position, startPos, moveSpeed * Time.deltaTime);

                yield return null;
            }

            interactable = false;

            animals.Add(this);
        }

        /// <summary>
        /// Flips the armature to face the direction of travel. A from.x - to.x of zero or more
        /// means heading left, which flips a right-facing default; a negative value means heading
        /// right, which flips a left-facing default. E.g. from x 5 to x 1 gives 4, so a
        /// right-facing animal is flipped.
        /// </summary>
        void SetDirection(Vector2 from, Vector2 to)
        {
            float offset = from.x - to.x;
            if (offset >= 0 && defaultDirection == DirectionType.Right)
            {
                dragonbone.armature.flipX = true;
            }
            else if (offset < 0 && defaultDirection == DirectionType.Left)
            {
                dragonbone.armature.flipX = true;
            }
            else
            {
                dragonbone.armature.flipX = false;
            }
        }

        bool interactable;

        /// <summary>
        /// Stops the trip, plays the fall sound at 0.2 volume and the drop animation once. It then
        /// passes the same enumerator back to StartCoroutine, so the trip continues from its last
        /// yield instead of restarting.
        /// </summary>
        IEnumerator _Interact()
        {
            // Cleared first so that repeated clicks during the drop are ignored.
            interactable = false;

            StopCoroutine(moveAction);
            AudioPlayer.GetInstance().PlayAudio(this, audioEffectFall, volume:0.2f);
            dragonbone.animation.Play(dropAnimation, 1);
            while (dragonbone.animation.isPlaying)
            {
                yield return null;
            }

            interactable = true;
            StartCoroutine(moveAction);
        }

        void OnMouseDown()
        {
            if (!interactable)
            {
                return;
            }

            StartCoroutine(_Interact());
        }

    }
}
