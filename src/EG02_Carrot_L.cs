/*
 * Plays the drawing animation on the armature while the mouse is held on the object, and returns
 * to the normal animation on release.
 */
using UnityEngine;
using DragonBones;

public class EG02_Carrot_L : MonoBehaviour {

    private const string drawAnimation = "carrot2_drawing";
    private const string normalAnimation = "carrot2_normal";

    public UnityArmatureComponent dragonbone;

    void OnMouseDown()
    {
        dragonbone.animation.Play(drawAnimation);
    }

    void OnMouseUp()
    {
        dragonbone.animation.Play(normalAnimation);
    }

}
