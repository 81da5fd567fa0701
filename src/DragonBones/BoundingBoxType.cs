namespace DragonBones
{
    /**
     * @language zh_CN
     * 边界框类型。
     * @version DragonBones 5.0
     */
    public enum BoundingBoxType
    {
        /**
         * @language zh_CN
         * 无边界框类型
         * @version DragonBones 5.2
         */
        None = -1,
        /**
         * @language zh_CN
         * 矩形边界框类型。
         * @version DragonBones 5.0
         */
        Rectangle = 0,
        /**
         * @language zh_CN
         * 椭圆边界框类型。
         * @version DragonBones 5.0
         */
        Ellipse = 1,
        /**
         * @language zh_CN
         * 多边形边界框类型。
         * @version DragonBones 5.1
         */
        Polygon = 2,
    }
}
