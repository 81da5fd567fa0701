/*
 * A toy that launches a star on each click: it plays its click clip and a random sound, and throws
 * a new EG08_Star from startPoint to a random point inside one of the rects. Each star gets a
 * sorting order one higher than the last, starting at starOrder, so newer stars draw on top.
 */
using UnityEngine;

namespace zalredor
{
    public class EG08_Toy : DBAnimation
    {
        private const string normalAnimation = "toy";
        private const string clickAnimation = "toy_click";
        public EG08_Star starPrefab;
        public Rect[] rects;
        public Transform parent;
        public Transform startPoint;
        public int starOrder;
        public AudioClip[] audioEffects;
        private int currentOrder;

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            // Draws each rect's four edges, two from the min corner and two from the max corner.
            for (int x = 0; x < rects.Length; x++)
            {
                        Gizmos.DrawLine(rects[x].min,
                            rects[x].min + new Vector2(rects[x].width, 0f));
                        Gizmos.DrawLine(rects[x].min,
                            rects[x].min + new Vector2(0f, rects[x].height));
                        Gizmos.DrawLine(rects[x].max,
                            rects[x].max - new Vector2(rects[x].width, 0f));
                        Gizmos.DrawLine(rects[x].max,
                            rects[x].max - new Vector2(0f, rects[x].height));
            }
        }

        private void OnMouseDown()
        {
            if(currentOrder < starOrder)
            {
                currentOrder = starOrder;
            }
            // Set on the prefab so the clone copies it; with starOrder 10 the first star gets 10
            // and the next gets 11.
            starPrefab.startOrder = currentOrder;
            Rect rect = rects[Random.Range(0, rects.Length)];
            EG08_Star star = Instantiate(starPrefab, startPoint.position, Quaternion.identity, parent);
            Vector2 targetPosition = rect.min + new Vector2(Random.value * rect.width, Random.value * rect.height);
            star.SortingOrder = star.startOrder;
            star.parabolicTo.ParabolicTo(targetPosition, 1f, 10f);
            PlayAnimation(clickAnimation, 1, normalAnimation);
            AudioPlayer.GetInstance().PlayAudio(this, audioEffects[Random.Range(0, audioEffects.Length)]);
            currentOrder++;
        }
    }
}
