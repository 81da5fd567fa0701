/*
 * Contract for an object that holds an armature, exposes its animation, dispatches EventObject
 * events, and can be cleared or disposed.
 */
namespace DragonBones
{
    /**
     * @private
     */
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        void _onClear();

        void Dispose(bool disposeProxy);

        Armature armature { get; }
        /**
         * @language zh_CN
         * 骨架的动画控制器。
         * @version DragonBones 4.5
         */
        Animation animation { get; }
    }
}
