/*
 * Enumerates the operation states that InitParam methods receive. Each state carries a Chinese
 * display label through DescriptionAttribute.
 */
using System.ComponentModel;

namespace ChipCommon.Enums
{
    /// <summary>
    /// 配置操作状态枚举
    /// </summary>
    public enum TransferState
    {
        /// <summary>
        /// Explicit numbers keep each value fixed even if the members are reordered.
        /// </summary>
        [Description("新增")]
        Add = 0,

        [Description("编辑")]
        Edit = 1,

        [Description("刷新")]
        Refresh = 2,

        /// <summary>
        /// 转换发送从扫描板读取过来的数据
        /// </summary>
        [Description("数据同步")]
        DataSync = 3,

        /// <summary>
        /// 将接受卡数据更新到UI界面
        /// </summary>
        [Description("数据更新")]
        Update = 4
    }
}
