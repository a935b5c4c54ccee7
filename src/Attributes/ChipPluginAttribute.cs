using Common.Public.Enums;
using ChipCommon.Interfaces;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 芯片驱动属性重写
    /// </summary>
    public class ChipPluginAttribute : System.Attribute
    {
        /// <summary>
        /// VS频率版本
        /// </summary>
        public FreVerionEnum VsFreqVersion { get; set; } = FreVerionEnum.Unknown;

        /// <param name="chipName">芯片名称</param>
        /// <param name="chipType">芯片类型</param>
        /// <param name="isSupportFrequency">是否支持帧频</param>
        /// <param name="frameVersion">帧频版本号</param>
        /// <param name="chipDesc">芯片描述</param>
        public ChipPluginAttribute(string chipName, string chipType, bool isSupportFrequency, string frameVersion, string chipDesc)
        {
            // VsFreqVersion and the three full type names are not constructor arguments and can
            // only be set as named attribute properties.
            this.ChipName = chipName;
            this.ChipType = chipType;
            this.FrameVersion = frameVersion;
            this.ChipDesc = chipDesc;
            this.IsSupportFrequency = isSupportFrequency;
        }

        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片类型
        /// </summary>
        public string ChipType { get; set; }

        /// <summary>
        /// 插件主界面的类型接口
        /// </summary>
        public string MainFrmDllFullName { get; set; }

        /// <summary>
        /// 添加场景界面的类型接口
        /// </summary>
        public string AddFrequencyFullName { get; set; }

        /// <summary>
        /// 编辑场景的完整类型名称
        /// </summary>
        public string UpdateCapabilityFullName { get; set; }

        /// <summary>
        /// 是否支持帧频
        /// </summary>
        public bool IsSupportFrequency { get; set; }

        /// <summary>
        /// 帧频版本
        /// </summary>
        public string FrameVersion { get; set; }

        /// <summary>
        /// 芯片描述
        /// </summary>
        public string ChipDesc { get; set; }

    }
}
