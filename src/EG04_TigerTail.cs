/*
 * Drives the tiger's DragonBones animations for the tail step. Clicks set the Click trigger, and
 * PlayNormal and PlayHapply play the idle or happy clip once. SetTail plays the attach animation,
 * after which both clips switch to their tail-wearing variants. isInteracting blocks PlayNormal
 * and PlayHapply while the attach animation runs, so they cannot interrupt it.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class EG04_TigerTail : MonoBehaviour {

    private const string normalAnimation = "4_1";
    private const string happyAnimation = "4_2";
    private const string normalTailAnimation = "4_7";
    private const string happyTailAnimation = "4_8";
    private const string getTailAnimation = "4_6";

    public UnityArmatureComponent       dragonbone;

    public Animator                     animator;

    private bool                        isTailSet;

    private bool                        isInteracting;

    /// <summary>
    /// Returns the tail-wearing idle once isTailSet is true; HappyAnimation does the same for the
    /// happy clip.
    /// </summary>
    private string NormalAnimation
    {
        get
        {
            return isTailSet ? normalTailAnimation : normalAnimation;
        }
    }

    private string HappyAnimation
    {
        get
        {
            return isTailSet ? happyTailAnimation : happyAnimation;
        }
    }

    private int triggerHash = Animator.StringToHash("Click");

    void OnMouseDown()
    {
        animator.SetTrigger(triggerHash);
    }

    void PlayNormal()
    {
        if (isInteracting)
        {
            return;
        }
        dragonbone.animation.Play(NormalAnimation, 1);
    }

    void PlayHapply()
    {
        if (isInteracting)
        {
            return;
        }
        dragonbone.animation.Play(HappyAnimation, 1);
    }

    public void SetTail()
    {
        StartCoroutine(_SetTail());
    }

    IEnumerator _SetTail()
    {
        isInteracting = true;

        dragonbone.animation.Play(getTailAnimation, 1);
        // Polls every frame until the one-shot attach animation ends, and only then switches
        // state.
        while(dragonbone.animation.isPlaying)
        {
            yield return null;
        }

        isTailSet = true;
        dragonbone.animation.Play(NormalAnimation);

        isInteracting = false;
    }

}
