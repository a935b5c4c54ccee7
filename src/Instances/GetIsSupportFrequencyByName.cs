/*
 * Decides adaptive field frequency support from a fixed list of chip names that lack it.
 */
using ChipCommon.Interfaces;

namespace ChipCommon.Instances
{
    public class GetIsSupportFrequencyByName : IGetIsSupportFrequency
    {
        public bool GetIsSupportFrequency(string chipName)
        {
            // Defaults to supported, and only an exact, case-sensitive match on a listed name sets
            // false. For example "Chip_ICN2053" gives false, while "chip_icn2053" or null gives
            // true.
            bool isSupportFrequency = true;
            switch (chipName)
            {
                case "Chip_MBI5759":
                case "Chip_MBI5754":
                case "Chip_MBI5354":
                case "Chip_SM16389":
                case "Chip_SCL8081":
                case "Chip_SCL8081B":
                case "Chip_ICN2053":
                case "Chip_SM16259":
                case "Chip_XM11202G":
                case "Chip_XM10480G":
                case "Chip_MBI5051B":
                case "Chip_MBI5251":
                case "Chip_DP3264":
                case "Chip_NT27002S":
                case "Chip_MBI5153":
                case "Chip_TBS3268":
                    isSupportFrequency = false;
                    break;
            }
            return isSupportFrequency;
        }
    }
}
