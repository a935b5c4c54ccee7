/*
 * Translates chip type names between a real name and a shared logical name, using a fixed static
 * table and a hand-written reverse mapping.
 */
using System.Collections.Generic;

namespace ChipCommon.Helper
{
    public class ChipNameHelper
    {
        private static Dictionary<string, string> _chipNameDict = new Dictionary<string, string>()
        {
            {"Chip_ICN2065","Chip_ICND2055"},
            {"Chip_FM6565","Chip_ICND2055"},
            {"Chip_ICND2055S","Chip_ICND2165"},
            {"Chip_ICND1063","Chip_ICND2263"},
            {"Chip_Zeus999A","Chip_CFD977B"},
            {"Chip_Zeus666A","Chip_CFD535A"},
            {"Chip_FM6864","Chip_MBI5264"},
            {"Chip_ICND2153","Chip_ICN2053"},
            {"Chip_SM16380SW","Chip_SM16380SH"},
        };

        /// <summary>
        /// Names absent from the table come back unchanged, e.g. Chip_FM6565 becomes Chip_ICND2055
        /// while Chip_ICND2055 stays as it is. A null name throws from TryGetValue.
        /// </summary>
        public static string ChipRealNameToLogicalName(string chipType)
        {
            if (_chipNameDict.TryGetValue(chipType, out string result))
                return result;
            return chipType;
        }

        /// <summary>
        /// Reverses five of the table's mappings. Chip_ICND2055, the target of two real names,
        /// returns Chip_ICN2065. Any other name returns unchanged.
        /// </summary>
        public static string GetLogicalSameChipName(string chipType)
        {
            var sameChipType = chipType;
            if (chipType == "Chip_ICND2055")
            {
                sameChipType = "Chip_ICN2065";
            }
            if (chipType == "Chip_ICND2165")
            {
                sameChipType = "Chip_ICND2055S";
            }
            if (chipType == "Chip_ICND2263")
            {
                sameChipType = "Chip_ICND1063";
            }
            if (chipType == "Chip_CFD977B")
                return "Chip_Zeus999A";
            if (chipType == "Chip_CFD535A")
                return "Chip_Zeus666A";

            return sameChipType;
        }
    }
}
