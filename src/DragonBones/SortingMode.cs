namespace DragonBones
{
    /**
     * @language zh_CN
     * 排序的方式。
     * @version DragonBones 4.5
     */
    public enum SortingMode
    {
        /**
         * @language zh_CN
         * 按代码排序顺序。
         * @version DragonBones 4.5
         */
        SortByZ = 0,
        /**
         * @language zh_CN
         * 按显示对象排序顺序。
         * @version DragonBones 4.5
         */
        SortByOrder = 1,
    }
}
