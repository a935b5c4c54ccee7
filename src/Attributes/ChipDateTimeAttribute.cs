using System;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 输入驱动芯片生成时间
    /// </summary>
    public class ChipDateTimeAttribute : Attribute
    {
        /// <summary>
        /// 驱动芯片生成时间
        /// </summary>
        public string ChipDateTime { get; set; }

        /// <summary>
        /// 驱动芯片生成时间
        /// </summary>
        /// <param name="time">时间</param>
        public ChipDateTimeAttribute(string time)
        {
            // The time is kept as written, with no parsing.
            this.ChipDateTime = time;
        }
    }
}
