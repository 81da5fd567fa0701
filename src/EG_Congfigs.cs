/*
 * Build-index constants that EG_UI uses to cycle through a block of consecutive song scenes.
 */
using UnityEngine;

public class EG_Congfigs
{
    public const int songStartBid = 2;
    public const int songCount = 10;
}
