namespace DragonBones
{
    /**
     * @language zh_CN
     * 显示对象类型。
     * @version DragonBones 5.0
     */
    public enum DisplayType
    {
        /**
         * @language zh_CN
         * 无显示对象类型，通常用来隐藏显示对象。
         * @version DragonBones 5.0
         */
        None = -1,
        /**
         * @language zh_CN
         * 图片显示对象。
         * @version DragonBones 3.0
         */
        Image = 0,
        /**
         * @language zh_CN
         * 骨架显示对象。
         * @version DragonBones 3.0
         */
        Armature = 1,
        /**
         * @language zh_CN
         * 网格显示对象。
         * @version DragonBones 3.0
         */
        Mesh = 2,
        /**
         * @language zh_CN
         * 边界框显示对象。
         * @version DragonBones 5.0
         */
        BoundingBox = 3,
    }
}
