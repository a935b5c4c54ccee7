using System.ComponentModel;

namespace ChipCommon.Enums
{
    /// <summary>
    /// 驱动芯片类型
    /// </summary>
    public enum ChipTypeEnum : byte
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("Module_unknown_Str")]
        Unknown = 0,

        /// <summary>
        /// 驱动芯片
        /// </summary>
        [Description("Lib_driverChip")]
        DriverChip,

        /// <summary>
        /// 译码芯片
        /// </summary>
        [Description("Lib_decodingChip")]
        DecodingChip
    }
}
