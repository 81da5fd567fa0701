/*
 * Sets the Animator's Click trigger whenever the object is clicked.
 */
using UnityEngine;
using DragonBones;

public class EG03_Grass : MonoBehaviour
{

    public Animator animator;

    private int triggerHash = Animator.StringToHash("Click");

    void OnMouseDown()
    {
        animator.SetTrigger(triggerHash);
    }

}
