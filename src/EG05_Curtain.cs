/*
 * Groups four DBAnimation curtains into a left pair and a right pair. LeftCurtainMove and
 * RightCurtainMove each start the move clip on both curtains of one pair at once, and each call
 * passes a count of 2 and that curtain's normal clip as the third argument.
 */
using UnityEngine;

public class EG05_Curtain : MonoBehaviour
{
    /// <summary>
    /// Each curtain has one normal clip ending in _1 and one move clip ending in _2 that share the
    /// same prefix.
    /// </summary>
    private const string left_left_normal = "curtain4_1";
    private const string left_right_normal = "curtain3_1";
    private const string right_left_normal = "curtain1_1";
    private const string right_right_normal = "curtain2_1";
    private const string left_left_move = "curtain4_2";
    private const string left_right_move = "curtain3_2";
    private const string right_left_move = "curtain1_2";
    private const string right_right_move = "curtain2_2";
    public DBAnimation left_Left_Curtain;
    public DBAnimation left_Right_Curtain;
    public DBAnimation right_Left_Curtain;
    public DBAnimation right_Right_Curtain;

    /// <summary>
    /// 左幕布移动
    /// </summary>
    public void LeftCurtainMove()
    {
        left_Left_Curtain.PlayAnimation(left_left_move, 2, left_left_normal);
        left_Right_Curtain.PlayAnimation(left_right_move, 2, left_right_normal);
    }

    /// <summary>
    /// 右幕布移动
    /// </summary>
    public void RightCurtainMove()
    {
        right_Left_Curtain.PlayAnimation(right_left_move, 2, right_left_normal);
        right_Right_Curtain.PlayAnimation(right_right_move, 2, right_right_normal);
    }
}
