/*
 * Spawns a copy of the prefab at a point and gives it the next sprite, wrapping after the last one
 * (with 3 sprites the order is 0, 1, 2, 0).
 */
using UnityEngine;

public class EG07_Numbers : MonoBehaviour
{
    public SpriteRenderer numberPrefabs;
    public Sprite[] sprites;
    private int index;

    public void ShowNumber(Vector2 targetPosition)
    {
        SpriteRenderer spriteRenderer = Instantiate(numberPrefabs, targetPosition, Quaternion.identity);
        spriteRenderer.sprite = sprites[index];
        index = (index + 1) % sprites.Length;
    }
}
