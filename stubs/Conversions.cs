// Replacement for the host SDK's colour arithmetic (Common.ImageQuality.CommonData) and block builder (PDLayer.Bin).
using System;

namespace Common.ImageQuality.CommonData
{
    public static class ColorManageConvert
    {
        /// <summary>
        /// A 16-bit fixed-point fraction: (high, low) / 65536.
        /// </summary>
        public static double CovertToDouble(byte high, byte low)
        {
            return ((high << 8) | low) / 65536.0;
        }
    }

    public static class ColorManagerCoefConvert
    {
        /// <summary>
        /// Correlated colour temperature from CIE 1931 chromaticity (McCamy's approximation). Item1 is 0 on
        /// success and -1 when the point gives no temperature; Item2 is the temperature in kelvins.
        /// </summary>
        public static Tuple<int, double> GetTemperatureFromXY(double x, double y)
        {
            if (y == 0.1858)
            {
                return Tuple.Create(-1, 0.0);
            }
            double n = (x - 0.3320) / (0.1858 - y);
            double kelvins = 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
            return kelvins > 0 ? Tuple.Create(0, kelvins) : Tuple.Create(-1, 0.0);
        }
    }
}

namespace PDLayer.Bin
{
    /// <summary>
    /// One block of data for a card address.
    /// </summary>
    public class Block
    {
        public byte[] Data { get; set; }

        public uint Address { get; set; }

        public int SleepTime { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }
    }

    public static class SendPackage
    {
        public static Block GetBlock(byte[] data, uint address, int sleepTime, int timeout, int afterTimeout)
        {
            return new Block { Data = data, Address = address, SleepTime = sleepTime, Timeout = timeout, AfterTimeout = afterTimeout };
        }
    }
}
