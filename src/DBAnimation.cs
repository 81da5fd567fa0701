using UnityEngine;
using System.Collections;
using DragonBones;

/// <summary>
/// Plays a DragonBones animation a number of times and then another one looping. A new
/// PlayAnimation replaces the one under way.
/// </summary>
public class DBAnimation : MonoBehaviour
{
    public UnityArmatureComponent dragonbone;

    private IEnumerator currentAction;

    /// <summary>
    /// True while the first animation plays.
    /// </summary>
    public bool isPlayingAnimation { get; private set; }

    /// <summary>
    /// times -1 loops until the next PlayAnimation.
    /// </summary>
    public void PlayAnimation(string animationName, int times)
    {
        PlayAnimation(animationName, times, null);
    }

    public void PlayAnimation(string animationName, int times, string nextAnimation)
    {
        if (currentAction != null)
        {
            StopCoroutine(currentAction);
        }
        currentAction = _PlayAnimation(animationName, times, nextAnimation);
        StartCoroutine(currentAction);
    }

    IEnumerator _PlayAnimation(string animationName, int times, string nextAnimation)
    {
        isPlayingAnimation = true;
        dragonbone.animation.Play(animationName, times);
        while (dragonbone.animation.isPlaying)
        {
            yield return null;
        }
        isPlayingAnimation = false;

        if (nextAnimation != null)
        {
            dragonbone.animation.Play(nextAnimation, -1);
        }
    }
}
