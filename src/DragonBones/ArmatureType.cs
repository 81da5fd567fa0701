namespace DragonBones
{
    /**
     * @language zh_CN
     * 骨架类型。
     * @version DragonBones 3.0
     */
    public enum ArmatureType
    {
        /**
         * @language zh_CN
         * 无类型的骨架类型
         * @version DragonBones 5.2
         */
        None = -1,
        /**
         * @language zh_CN
         * 骨架类型。
         * @version DragonBones 3.0
         */
        Armature = 0,
        /**
         * @language zh_CN
         * 影片剪辑类型。
         * @version DragonBones 3.0
         */
        MovieClip = 1,
        /**
         * @language zh_CN
         * 舞台类型，作为顶级骨架出现，仅被 UnityArmatureComponent 持有。
         * @version DragonBones 4.5
         */
        Stage = 2
    }
}
