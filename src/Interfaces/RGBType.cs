/*
 * Describes one requested change to a register: which register by Index, which channel by RGBType,
 * and the bit range and value to write. RegisterModel applies batches of these.
 */
using System;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 修改界面的组别
    /// </summary> 
    public enum RGBType
    {
        /// <summary>
        /// 数据范围限定在 0-255 之间
        /// </summary>
        R = 0,
        /// <summary>
        /// 数据范围限定在 0-255 之间
        /// </summary>
        G = 1,
        /// <summary>
        /// 数据范围限定在 0-255 之间
        /// </summary>
        B = 2,
        V = 3,
        /// <summary>
        /// RegisterModel writes all four channels for All and R, G and B for RGB. For None it
        /// writes nothing and only re-raises the callback.
        /// </summary>
        All = 4,
        None = 5,
        RGB = 6
    }

    public class UCPropertyNotifyModel
    {
        public int Index { get; set; }

        public int Value { get; set; }

        public int StartBitIndex { get; set; }

        public int EndBitIndex { get; set; }

        public RGBType RGBType { get; set; }

        public UCPropertyNotifyModel() { }

        /// <summary>
        /// Value is the last argument, after the bit range.
        /// </summary>
        public UCPropertyNotifyModel(int index, RGBType rGBType, int startBitIndex, int endBitIndex, int value)
        {
            this.Index = index;
            this.Value = value;
            this.StartBitIndex = startBitIndex;
            this.EndBitIndex = endBitIndex;
            this.RGBType = rGBType;
        }
    }
}
