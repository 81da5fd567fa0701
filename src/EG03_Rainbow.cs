/*
 * Sets the Animator's Trigger parameter when OnInteract is called, as the kettle's ShowRainbow
 * does.
 */
using UnityEngine;

public class EG03_Rainbow : MonoBehaviour
{

    public Animator         animator;

    private int triggerHash = Animator.StringToHash("Trigger");

    public void OnInteract()
    {
        animator.SetTrigger(triggerHash);
    }

}
