using System.ComponentModel;

namespace ChipCommon.Enums
{
    /// <summary>
    /// 帧频基础参数组
    /// </summary>
    public enum FreqyencyGroupEnum
    {
        /// <summary>
        /// 全局参数
        /// </summary>
        [Description("全局参数")]
        Global,

        /// <summary>
        /// 行译码
        /// </summary>
        [Description("行译码")]
        RowDecoding,

        /// <summary>
        /// 性能参数
        /// </summary>
        [Description("性能参数")]
        PerformanceParam,

        /// <summary>
        /// 译码参数
        /// </summary>
        [Description("译码参数")]
        DecodePerformanceParam,
    }
}
