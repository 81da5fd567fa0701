/*
 * Rabbit character driven through DBAnimation.PlayAnimation: clicking it starts the dance clip,
 * while EG05_Stool, EG05_Wolf and EG05_Mon call Sit, Laugh and Talk. Every call passes
 * normalAnimation as the third argument, with a count from 1 to 3.
 */
using UnityEngine;

public class EG05_Rabbit : DBAnimation
{
    private const string normalAnimation = "5_1";
    private const string danceAnimation = "5_2";
    private const string laughAnimation = "5_4";
    private const string talkAnimation = "5_3";
    private const string sitAnimation = "5_5";

    private void OnMouseDown()
    {
        PlayAnimation(danceAnimation, 2, normalAnimation);
    }

    /// <summary>
    /// 开心大笑
    /// </summary>
    public void Laugh()
    {
        PlayAnimation(laughAnimation, 1, normalAnimation);
    }

    /// <summary>
    /// 坐下
    /// </summary>
    public void Sit()
    {
        PlayAnimation(sitAnimation, 3, normalAnimation);
    }

    /// <summary>
    /// 语音播报
    /// </summary>
    public void Talk()
    {
        PlayAnimation(talkAnimation, 2, normalAnimation);
    }
}
