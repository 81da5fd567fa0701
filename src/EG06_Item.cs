/*
 * Fires an Animator trigger when clicked. The trigger name is hashed once in Start, so triggerName
 * must be set before play begins, and later edits to it are ignored.
 */
using UnityEngine;

public class EG06_Item : MonoBehaviour
{
    /// <summary>
    /// 动画效果控制
    /// </summary>
    public Animator animator;
    public string triggerName;
    public AudioClip audioEffect;
    private int triggerHash;

    private void Start()
    {
        triggerHash = Animator.StringToHash(triggerName);
    }

    private void OnMouseDown()
    {
        animator.SetTrigger(triggerHash);
    }

    void PlayAudioEffect()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioEffect);
    }
}
