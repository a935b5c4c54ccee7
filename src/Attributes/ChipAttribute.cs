using ChipCommon.Enums;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 驱动芯片资料
    /// </summary>
    public class ChipAttribute : System.Attribute
    {
        /// <summary>
        /// 驱动芯片资料
        /// </summary>
        /// <param name="chipType">驱动芯片资料</param>
        /// <param name="chipFactory">芯片厂家</param>
        /// <param name="chipName">芯片名称</param>
        /// <param name="chipVersion">芯片版本号</param>
        /// <param name="chipDesc">芯片描述</param>
        /// <param name="chipTime">芯片生成时间</param>
        public ChipAttribute(ChipTypeEnum chipType, ChipFactoryEnum chipFactory,string chipName,string chipVersion, string chipDesc, string chipTime)
        {
            // The creation time is stored as a raw string with no parsing or format check.
            ChipType = chipType;
            ChipCreateDateTime = chipTime;
            ChipFactory = chipFactory;
            ChipVersion = chipVersion;
            ChipDesc = chipDesc;
            ChipName = chipName;
        }

        /// <summary>
        /// 获得或设置芯片类型
        /// </summary>
        public ChipTypeEnum ChipType { get; set; }

        /// <summary>
        /// 获得或设置芯片生成日期
        /// </summary>
        public string ChipCreateDateTime { get; set; }

        /// <summary>
        /// 获得或设置芯片厂家类型
        /// </summary>
        public ChipFactoryEnum ChipFactory { get; set; }

        /// <summary>
        /// 获得或设置芯片生成版本
        /// </summary>
        public string ChipVersion { get; set; }

        /// <summary>
        /// 获得或设置芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 获得或设置芯片描述
        /// </summary>
        public string ChipDesc { get; set; }
    }

    
}
