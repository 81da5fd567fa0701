namespace DragonBones
{
    /**
     * @language zh_CN
     * 动画淡出时使用的方式。
     * @see dragonBones.Armature#AnimationFadeOut
     * @version DragonBones 5.0
     */
    public enum AnimationFadeOutMode
    {
        /**
         * @language zh_CN
         * 淡出所有的动画状态。
         * @version DragonBones 5.0
         */
        None = 0,
        /**
         * @language zh_CN
         * 淡出同层的动画状态。
         * @version DragonBones 5.0
         */
        SameLayer = 1,
        /**
         * @language zh_CN
         * 淡出同组的动画状态。
         * @version DragonBones 5.0
         */
        SameGroup = 2,
        /**
         * @language zh_CN
         * 淡出同层并且同组的动画状态。
         * @version DragonBones 5.0
         */
        SameLayerAndGroup = 3,
        /**
         * @language zh_CN
         * 淡出所有正在播放的动画状态。
         * @version DragonBones 5.0
         */
        All = 4,
    }
}
