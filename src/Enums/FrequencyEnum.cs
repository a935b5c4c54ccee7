using System.ComponentModel;

namespace ChipCommon.Enums
{
    /// <summary>
    /// 帧频
    /// </summary>
    public enum FrequencyEnum
    {
        /// <summary>
        /// 新增帧频预设
        /// </summary>
        [Description("新增帧频预设")]
        Add,

        /// <summary>
        /// 编辑帧频预设
        /// </summary>
        [Description("编辑帧频预设")]
        Edit,

        /// <summary>
        /// 复制帧频预设
        /// </summary>
        [Description("复制帧频预设")]
        Copy
    }
}
