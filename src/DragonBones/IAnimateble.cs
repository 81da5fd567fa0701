namespace DragonBones
{
    /**
     * @language zh_CN
     * 可以被帧频驱动的对象接口，实现此接口的对象可以加入 WorldClock 时钟。
     * @see dragonBones.WorldClock
     * @version DragonBones 5.0
     */
    public interface IAnimateble
    {
        /**
         * @language zh_CN
         * 更新时间，通常由 WorldClock 实例更新。
         * @param passedTime 距离上次更新时间的时差。 (以秒为单位)
         * @see dragonBones.WorldClock#contains()
         * @see dragonBones.WorldClock#advanceTime()
         * @version DragonBones 4.5
         */
        void AdvanceTime(float passedTime);

        /**
         * @language zh_CN
         * 一个可以为空的 WorldClock 实例。
         * @see dragonBones.WorldClock
         * @version DragonBones 4.5
         */
        WorldClock clock { get; set; }
    }
}
