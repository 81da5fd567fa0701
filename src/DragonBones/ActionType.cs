/*
 * Action kinds; None is -1, so Play can take value zero.
 */
namespace DragonBones
{
    /** @private */
    public enum ActionType 
    {
        None = -1,

        Play = 0
    }
}
