using System;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 输入芯片类型
    /// </summary>
    public class ChipTypeAttribute : Attribute
    {
        /// <summary>
        /// 芯片类型
        /// </summary>
        public string ChipType { get; set; }

        /// <summary>
        /// 输入芯片类型。
        /// </summary>
        /// <param name="chipType">芯片类型</param>
        public ChipTypeAttribute(string chipType)
        {
            // The chip type is kept as free text, unlike ChipAttribute which uses ChipTypeEnum.
            this.ChipType = chipType;
        }
    }
}
