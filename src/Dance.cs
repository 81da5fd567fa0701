/*
 * Asset type, created from the Dance menu, that holds a dance name, a music path and an animation
 * config text asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Dance", menuName = "Dance/New Dance")]
public class Dance : ScriptableObject
{
    public string danceName;
    public string musicPath;
    public TextAsset animationConfig;
}
