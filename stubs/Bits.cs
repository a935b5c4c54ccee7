// Replacement for the host SDK's bit-field helpers (Nova.PDLayer.Plugins.ChipCommon and
// Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation). Bit ranges are given high bit first, both ends included.
using Nova.PDLayer.Plugins.ChipCommon;

namespace Nova.PDLayer.Plugins.ChipCommon
{
    public static class UIntOperation
    {
        /// <summary>
        /// Writes value into bits highBit..lowBit of source; the other bits are kept.
        /// </summary>
        public static uint SetBitsValue(uint source, byte highBit, byte lowBit, uint value)
        {
            uint mask = GetMask(highBit, lowBit);
            return (source & ~mask) | ((value << lowBit) & mask);
        }

        /// <summary>
        /// Reads bits highBit..lowBit of source, shifted down to bit 0.
        /// </summary>
        public static uint GetBitsValue(uint source, byte highBit, byte lowBit)
        {
            return (source & GetMask(highBit, lowBit)) >> lowBit;
        }

        private static uint GetMask(byte highBit, byte lowBit)
        {
            int width = highBit - lowBit + 1;
            return (width >= 32 ? uint.MaxValue : (1u << width) - 1) << lowBit;
        }
    }

    public static class ByteOperation
    {
        public static byte GetBitsValue(byte source, byte highBit, byte lowBit)
        {
            return (byte)UIntOperation.GetBitsValue(source, highBit, lowBit);
        }
    }
}

namespace Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation
{
    public static class UIntExtension
    {
        public static uint SetBitsValue(this uint source, byte highBit, byte lowBit, uint value)
        {
            return UIntOperation.SetBitsValue(source, highBit, lowBit, value);
        }
    }
}
