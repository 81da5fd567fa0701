namespace DragonBones
{
    /**
     * @language zh_CN
     * 事件类型。
     * @version DragonBones 5.0
     */
    public enum EventType
    {
        /**
         * @language zh_CN
         * 无事件类型
         * @version DragonBones 5.2
         */
        None = -1,
        /**
         * @language zh_CN
         * 动画帧事件。 (由 FrameEvent 定义的帧事件)
         * @see dragonBones.FrameEvent
         * @version DragonBones 5.0
         */
        Frame = 10,
        /**
         * @language zh_CN
         * 动画帧声音事件。 (由 FrameEvent 定义的帧声音事件)
         * @see dragonBones.FrameEvent
         * @version DragonBones 5.0
         */
        Sound = 11,
    }
}
