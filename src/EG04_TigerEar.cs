/*
 * Drives the tiger's DragonBones animations for the ear step. Clicks set the Click trigger, and
 * PlayNormal and PlayHapply play the idle or happy clip once. SetEar plays the attach animation,
 * after which both clips switch to their ear-wearing variants. isInteracting blocks PlayNormal and
 * PlayHapply while the attach animation runs, so they cannot cut it off.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class EG04_TigerEar : MonoBehaviour {

    private const string normalAnimation = "4_1";
    private const string happyAnimation = "4_2";
    private const string normalEarAnimation = "4_4";
    private const string happyEarAnimation = "4_5";
    private const string getEarAnimation = "4_3";

    public UnityArmatureComponent   dragonbone;

    public Animator                 animator;

    private bool                    isEarSet;

    private bool                    isInteracting;

    /// <summary>
    /// Returns the ear-wearing idle once isEarSet is true; HappyAnimation does the same for the
    /// happy clip.
    /// </summary>
    private string NormalAnimation
    {
        get
        {
            return isEarSet ? normalEarAnimation : normalAnimation;
        }
    }

    private string HappyAnimation
    {
        get
        {
            return isEarSet ? happyEarAnimation : happyAnimation;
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

    public void SetEar()
    {
        StartCoroutine(_SetEar());
    }

    IEnumerator _SetEar()
    {
        isInteracting = true;

        dragonbone.animation.Play(getEarAnimation, 1);
        // Polls every frame until the one-shot attach animation ends, and only then switches
        // state.
        while (dragonbone.animation.isPlaying)
        {
            yield return null;
        }

        isEarSet = true;
        dragonbone.animation.Play(NormalAnimation);

        isInteracting = false;
    }

}
