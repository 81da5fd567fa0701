/*
 * Asset type, created from the Cloth menu, that holds a DragonBones name, an armature name, a slot
 * name, a display name, a texture and a display index that defaults to -1.
 */
using UnityEngine;
using DragonBones;

[CreateAssetMenu(fileName = "New Cloth", menuName = "Cloth/New Cloth")]
public class ClothDataScriptable : ScriptableObject
{
    public string dragonboneName;
    public string armatureName;
    public string slotName;
    public string displayName;
    public Texture2D texture;
    public int displayIndex = -1;
}
