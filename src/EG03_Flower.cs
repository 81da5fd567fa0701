/*
 * A click sets the Click trigger. Fire, which the gun calls, makes the body dynamic and applies an
 * impulse. After 0.8 seconds, Stop freezes the body and destroys the object three seconds later.
 */
using UnityEngine;
using DragonBones;

public class EG03_Flower : MonoBehaviour
{

    public Animator animator;

    public Rigidbody2D rigidbody;

    private int triggerHash = Animator.StringToHash("Click");

    void OnMouseDown()
    {
        animator.SetTrigger(triggerHash);
    }

    public void Fire(Vector2 direction)
    {
        rigidbody.bodyType = RigidbodyType2D.Dynamic;
        rigidbody.AddForce(direction, ForceMode2D.Impulse);
        Invoke("Stop", 0.8f);
    }

    void Stop()
    {
        rigidbody.bodyType = RigidbodyType2D.Static;
        Destroy(gameObject, 3);
    }

}
