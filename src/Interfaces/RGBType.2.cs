namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 红绿蓝三个颜色类型
    /// </summary>
    public enum RGBType
    {
        /// <summary>
        /// R, G and B are single channels, while All, None and RGB are selections made up of them.
        /// </summary>
        R = 0,

        G = 1,

        B = 2,

        V = 3,

        All = 4,

        None = 5,

        RGB = 6
    }
}
