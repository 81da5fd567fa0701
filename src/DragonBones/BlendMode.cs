namespace DragonBones
{
    /**
     * @language zh_CN
     * 混合模式，当前 DragonBones 仅定义几种基础模式。
     * @see dragonBones.Slot
     * @version DragonBones 4.5
     */
    public enum BlendMode
    {
        /**
         * @language zh_CN
         * 未定义的混合模式。
         * @version DragonBones 5.2
         */
        None = -1,
        /**
         * @language zh_CN
         * 正常。(显示正常的效果)
         * @version DragonBones 4.5
         */
        Normal = 0,
        /**
         * @language zh_CN
         * 相加。(两个颜色进行加运算，可以用于制作高亮效果)
         * @version DragonBones 4.5
         */
        Add = 1,
        /// <summary>
        /// Numbering continues one step at a time from Add. Reordering the names changes the value
        /// each one maps to.
        /// </summary>
        Alpha = 2,
        /**
         * @language zh_CN
         * 变暗。(替换掉值大于混合色的像素，如果它们被值较小的像素替换)
         * @version DragonBones 4.5
         */
        Darken = 3,
        /**
         * @language zh_CN
         * 差值。(当前图层的颜色信息始终减去上方图层的颜色信息，然后除以显示对象的总亮度)
         * @version DragonBones 4.5
         */
        Difference = 4,
        /**
         * @language zh_CN
         * 擦除。(删除所有像素，包括背景图像)
         * @version DragonBones 5.0
         */
        Erase = 5,
        /**
         * @language zh_CN
         * 强光。(加亮基色，如果混合色比 50% 灰色更浅；和变暗基色，如果混合色比 50% 灰色更暗。此模式用像素的临界信息控制像素强度，使非常亮的颜色变得更亮，并且使非常暗的颜色的更暗的。 [2] )
         * @version DragonBones 4.5
         */
        HardLight = 6,
        /**
         * @language zh_CN
         * 反转。(使背景图片的颜色反相)
         * @version DragonBones 5.0
         */
        Invert = 7,
        /// <summary>
        /// Layer and Alpha have no description. The values run 0 to 13 in order, with None at -1.
        /// </summary>
        Layer = 8,
        /**
         * @language zh_CN
         * 变亮。(替换掉值小于混合色的像素，如果它们被值较大的像素替换)
         * @version DragonBones 4.5
         */
        Lighten = 9,
        /**
         * @language zh_CN
         * 正片叠底。(将像素的颜色值相乘，然后再除以 256 即可。任何颜色与黑色混合产生黑色，和白色混合保存原始颜色不变)
         * @version DragonBones 4.5
         */
        Multiply = 10,
        /**
         * @language zh_CN
         * 叠加。(如果叠加色比 50% 灰色浅，图像变浅，反之变暗)
         * @version DragonBones 4.5
         */
        Overlay = 11,
        /**
         * @language zh_CN
         * 屏幕。(将混合颜色的反色与基色相乘，得到的颜色总是比基色和混合色都要浅)
         * @version DragonBones 4.5
         */
        Screen = 12,
        /**
         * @language zh_CN
         * 减少。(当前图层的颜色信息始终减去上方图层的颜色信息)
         * @version DragonBones 5.0
         */
        Subtract = 13,
    }
}
