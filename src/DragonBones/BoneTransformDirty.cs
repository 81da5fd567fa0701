/*
 * Three dirty levels for a bone transform: none, the bone itself, or all.
 */
namespace DragonBones
{
    /** @private */
    internal enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2
    }
}
