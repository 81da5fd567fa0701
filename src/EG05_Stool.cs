/*
 * Clicking the stool tells the linked rabbit to sit.
 */
using UnityEngine;

public class EG05_Stool : MonoBehaviour
{
    public EG05_Rabbit rabbit;

    private void OnMouseDown()
    {
        rabbit.Sit();
    }
}
