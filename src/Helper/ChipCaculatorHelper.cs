/*
 * Derives chip parameters for a receiver card from its constant data. It computes two shift unit
 * counts, one from the cabinet's scan-point grouping and one from the first module's table points.
 * It also picks a gray depth from the card's maximum gamma. Each method returns 0 for a null card.
 */
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Dynamic;
using System.Linq;

namespace ChipCommon.Helper
{
    public static class ChipCaculatorHelper
    {
        /// <summary>
        /// Starts from the value GetMaxSumOfScanPointInGroup returns, and returns 0 when the card
        /// is null.
        /// </summary>
        public static int GetShiftUnitCount(ReceiverCard scanBdProperty)
        {
            if (scanBdProperty == null)
            {
                return 0;
            }

            var shiftUnitCount = scanBdProperty.ConstData.CabinetConstructionInfo.GetMaxSumOfScanPointInGroup();
            // Only the first module is checked; for FM6483 the scan-point count is multiplied by
            // SerialColorNum, e.g. 32 points with 3 serial colors gives 96. No module leaves it as it is.
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos?.ElementAtOrDefault(0)?.ScreenDriverType == ModuleScreenDriverType.FM6483)
            {
                int serialColorNum = scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].SerialColorNum;
                shiftUnitCount = serialColorNum * shiftUnitCount;
            }

            return shiftUnitCount;
        }

        /// <summary>
        /// Uses only the first module, e.g. 64 table points with 3 serial colors gives 192. Returns
        /// 0 when the card is null or has no module list or modules.
        /// </summary>
        public static uint GetXMChipShiftUnitCount(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
            {
                return 0;
            }

            var moduleInfo = receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos?.ElementAtOrDefault(0);
            if (moduleInfo == null)
            {
                return 0;
            }

            return (uint)(moduleInfo.TotalPointInTable * moduleInfo.SerialColorNum);
        }

        public static byte GetGrayDepth(ReceiverCard scanBdProperty, byte minGrayDepth = 11, byte maxGrayDepth = 16)
        {
            if (scanBdProperty == null)
            {
                return 0;
            }
            var maxGamma = scanBdProperty.ConstData.CapabilityParam.MaxGamma;
            byte grayDepth = 0;
            // Thresholds double at each step (2 << 13 is 16384, 2 << 14 is 32768, 2 << 15 is
            // 65536). 65536 itself and any larger value both give 16.
            if (maxGamma < 2048)
            {
                grayDepth = 11;
            }
            else if (maxGamma < 4096)
            {
                grayDepth = 12;
            }
            else if (maxGamma < 8192)
            {
                grayDepth = 13;
            }
            else if (maxGamma < 2 << 13)
            {
                grayDepth = 14;
            }
            else if (maxGamma < 2 << 14)
            {
                grayDepth = 15;
            }
            else if (maxGamma <= 2 << 15)
            {
                grayDepth = 16;
            }
            else
            {
                grayDepth = 16;
            }

            // Clamping runs after the table, e.g. MaxGamma 5000 gives 13, and a maxGrayDepth of 12
            // caps it to 12. If minGrayDepth exceeds maxGrayDepth, the result is maxGrayDepth.
            grayDepth = Math.Min(Math.Max(minGrayDepth, grayDepth), maxGrayDepth);
            return grayDepth;
        }
    }
}
