/*
 * Tween modes ordered from none through once to always, starting at zero.
 */
namespace DragonBones
{
    internal enum TweenType
    {
        None = 0,
        Once = 1,
        Always = 2
    }
}
