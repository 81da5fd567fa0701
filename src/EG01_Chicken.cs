/*
 * Sets the Animator's Click trigger, hashed once, whenever the object is clicked.
 */
using UnityEngine;

public class EG01_Chicken : MonoBehaviour {

    public Animator animator;

    private int triggerHash = Animator.StringToHash("Click");

    void OnMouseDown()
    {
        animator.SetTrigger(triggerHash);
    }

}
