/*
 * Turns stored gray-scale tables into subfield counts, OE widths and packed OE byte tables for LED
 * driver chips. Most queries take a gray depth, a subfield count and a chip type. They load that
 * chip's table list through GetGrayInfo, pick the matching entry with GetGrayScaleInfo, and scan
 * its GrayBitInfoList. Widths are split in one of two ways: GetHighAndLowPartsList groups them by
 * whether they share the power-of-two status of the first entry, and IsBelongToBZone tests for
 * powers of two from 1 to 1024. SaveLookFileOE and Get16237DSOEData pack values into 4-byte groups
 * of nibbles, and each table query reads its file again, so nothing is cached.
 */
using Commom.Helper;
using GrayScaleInfo;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CapabilityParam;
using Nova.GrayLevelFileInfo;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ChipCommon.Helper
{
    /// <summary>
    /// Every member is static, so the class works as a function library keyed by gray depth,
    /// subfield count and chip type, with no instance to set up first.
    /// </summary>
    public class OEFileCreator
    {
        private static List<OETableItem> _itemList = new List<OETableItem>();

        /// <summary>
        /// Gray-level list read by SaveLookFileOE; the file name is appended directly to
        /// ConstValue.ChipCommonData, so that value must already end with a path separator for the
        /// path to resolve.
        /// </summary>
        private readonly static string COLORTEMP_GRAYLEVEINFO_FILENAME = ConstValue.ChipCommonData + @"GrayLevelDataInfo.gl";
        /// <summary>
        /// Table file GetGrayInfo reads for every chip type except Chip_MY9868A.
        /// </summary>
        private readonly static string CONFIG16237DSGRAY_GRAYLEVEINFO_FILENAME = ConstValue.ChipCommonData + @"GrayTable16237DS.bin";
        /// <summary>
        /// Table file GetGrayInfo reads only when the chip type is Chip_MY9868A.
        /// </summary>
        private readonly static string CONFIGMY9868ASGRAY_GRAYLEVEINFO_FILENAME = ConstValue.ChipCommonData + @"GrayTable9868A.bin";

        /// <summary>
        ///     Get the high and low parts list.
        /// </summary>
        private static bool GetHighAndLowPartsList(GrayScaleInfoBase grayScaleInfo, out List<int> highPartList, out List<int> lowPartList)
        {
            // Both out lists are created before any check, so callers get empty, non-null lists
            // even when false is returned for a null table or one with no entries.
            highPartList = new List<int>();
            lowPartList = new List<int>();

            if (grayScaleInfo == null || grayScaleInfo.GrayBitInfoList.Count == 0) return false;

            // The first entry always goes into the high list and decides the rule for the rest: if
            // its width is a power of two, the other power-of-two widths join it; otherwise the
            // non-power-of-two widths do. Example: widths 64, 48, 32, 24 give high {64, 32} and
            // low {48, 24}, while widths 48, 64, 24 give high {48, 24} and low {64}.
            highPartList.Add(grayScaleInfo.GrayBitInfoList[0].OeWidthValue);
            if (IsPowerOfTwo(grayScaleInfo.GrayBitInfoList[0].OeWidthValue))
            {
                // Starts at 1 because index 0 was placed above. Repeated widths are added again,
                // so the lists may hold duplicates; callers only use Contains and the maximum,
                // which duplicates do not change.
                for (int i = 1; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (IsPowerOfTwo(grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                    {
                        highPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                    else
                    {
                        lowPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            else
            {
                for (int i = 1; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (!IsPowerOfTwo(grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                    {
                        highPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                    else
                    {
                        lowPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            return true;
        }

        private static bool IsPowerOfTwo(int num)
        {
            // Negative numbers are rejected first, because int.MinValue alone has a single set bit
            // and would otherwise pass the test below.
            if (num < 0) return false;
            // num & (num - 1) clears the lowest set bit, so the result is zero only when at most
            // one bit is set: 8 & 7 = 0 gives true, 12 & 11 = 8 gives false. Zero also yields
            // true, since 0 & -1 is 0.
            return ((num & (num - 1)) == 0);
        }

        /// <summary>
        /// Adds the two widths of the pair chosen by GetMaxWeightSum, plus 2; a chosen pair of 64
        /// and 48 gives 114. When no table matches the depth and subfield count, 1 is returned
        /// instead.
        /// </summary>
        public static int GetTcdfSum(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfo.GrayBitInfo highBitInfo;
            GrayScaleInfo.GrayBitInfo lowBitInfo;
            if (GetMaxWeightSum(grayDepth, subFields, chip, out highBitInfo, out lowBitInfo))
            {
                return highBitInfo.OeWidthValue + lowBitInfo.OeWidthValue + 2;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the first width of the pair chosen by GetMaxWeightSum, or 0 when no table
        /// matches.
        /// </summary>
        public static int GetTcdfMax1(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfo.GrayBitInfo highBitInfo;
            GrayScaleInfo.GrayBitInfo lowBitInfo;
            if (GetMaxWeightSum(grayDepth, subFields, chip, out highBitInfo, out lowBitInfo))
            {
                return highBitInfo.OeWidthValue;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Finds the largest width that GetHighAndLowPartsList placed in the low list. It stays 0
        /// when no table matches or when every width landed in the high list.
        /// </summary>
        public static int GetTcdfMax2(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase grayScaleInfo;
            int result = 0;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);

                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Scanning the whole entry list and keeping only widths found in the low list
                    // gives the same maximum as scanning the low list itself, duplicates included.
                    if (lowPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue)
                        && grayScaleInfo.GrayBitInfoList[i].OeWidthValue > result)
                    {
                        result = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 范围A中，重量之和最大的重量值。
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <param name="highBitInfo"></param>
        /// <param name="lowBitInfo"></param>
        /// <returns></returns>
        private static bool GetMaxWeightSum(int grayDepth, int subFields, ModuleChipType chip, out GrayScaleInfo.GrayBitInfo highBitInfo, out GrayScaleInfo.GrayBitInfo lowBitInfo)
        {
            // Defaults are assigned first so the out parameters are set on the false path as well.
            highBitInfo = new GrayScaleInfo.GrayBitInfo();
            lowBitInfo = new GrayScaleInfo.GrayBitInfo();

            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // Entries are read as consecutive pairs (0,1), (2,3) and so on; the extra i++ at
                // the end of the loop body, together with the loop increment, moves two entries
                // per pass.
                highBitInfo = temp.GrayBitInfoList[0];
                lowBitInfo = temp.GrayBitInfoList[1];

                for (int i = 2; i < temp.GrayBitInfoList.Count; i++)
                {
                    // A later pair replaces the current one only if its first width equals the
                    // current first width and its second width is larger. Example: pairs (64,16),
                    // (64,32), (32,40) end on (64,32), because the third pair's first width 32
                    // differs from 64.
                    if (temp.GrayBitInfoList[i].OeWidthValue == highBitInfo.OeWidthValue && temp.GrayBitInfoList[i + 1].OeWidthValue > lowBitInfo.OeWidthValue)
                    {
                        highBitInfo = temp.GrayBitInfoList[i];
                        lowBitInfo = temp.GrayBitInfoList[i + 1];
                    }
                    i++;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the chip's table list and returns the first entry whose SeleteGrayBit and
        /// PartNumPerRef equal grayDepth and subFields. On no match, temp is a fresh
        /// GrayScaleInfoBase and false is returned, so the callers here check the flag before
        /// indexing GrayBitInfoList.
        /// </summary>
        private static bool GetGrayScaleInfo(int grayDepth, int subFields, ModuleChipType chip, out GrayScaleInfoBase temp)
        {
            List<GrayScaleInfoBase> grayInfos = GetGrayInfo(chip);
            // oriGrayInfo only carries the two search keys for the comparison below; it is never
            // returned.
            GrayScaleInfoBase oriGrayInfo = new GrayScaleInfoBase();
            oriGrayInfo.SeleteGrayBit = grayDepth;
            oriGrayInfo.PartNumPerRef = subFields;

            temp = new GrayScaleInfoBase();

            bool flag = false;
            foreach (var grayInfo in grayInfos)
            {
                if (grayInfo.SeleteGrayBit == oriGrayInfo.SeleteGrayBit
                    && grayInfo.PartNumPerRef == oriGrayInfo.PartNumPerRef)
                {
                    temp = grayInfo;
                    flag = true;
                    // Breaking on the first hit means that when the file holds several entries
                    // with the same keys, the earliest one wins.
                    break;
                }
            }

            return flag;
        }


        /// <summary>
        /// 获取灰度文件
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static List<GrayScaleInfoBase> GetGrayInfo(ModuleChipType chipType)
        {
            List<GrayScaleInfoBase> grayLevelInfoLs = new List<GrayScaleInfoBase>();//模组中的灰度文件
            BinarySerialize<List<GrayScaleInfoBase>> instance = new BinarySerialize<List<GrayScaleInfoBase>>();

            // Every chip type except Chip_MY9868A falls through to the 16237DS table.
            string filePath = CONFIG16237DSGRAY_GRAYLEVEINFO_FILENAME;
            if (chipType == ModuleChipType.Chip_MY9868A)
            {
                filePath = CONFIGMY9868ASGRAY_GRAYLEVEINFO_FILENAME;
            }

            // A failed read returns a new empty list rather than null, so GetGrayScaleInfo simply
            // finds no match and its callers take their fallback values.
            if (!instance.DeSerialize(filePath, ref grayLevelInfoLs))
            {
                return new List<GrayScaleInfoBase>();
            }
            return grayLevelInfoLs;
        }

        /// <summary>
        /// Counts the distinct GrayBit values among entries whose width is in the high list.
        /// Example: entries (GrayBit 5, width 64), (5, 64) and (4, 32), all in the high list, give
        /// 2. The result is 0 when no table matches.
        /// </summary>
        public static int GetGrayDepth1(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase temp;
            List<int> zoneBgrayDepth = new List<int>();
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (highPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue)
                        && !zoneBgrayDepth.Contains(temp.GrayBitInfoList[i].GrayBit))
                    {
                        zoneBgrayDepth.Add(temp.GrayBitInfoList[i].GrayBit);
                    }
                }
            }
            return zoneBgrayDepth.Count;
        }

        /// <summary>
        /// Same count as GetGrayDepth1 but over entries whose width is in the low list; it is also
        /// used below as the target GrayBit in GetPartNumOfHighPartZone and GetPartNumOfZoneA.
        /// </summary>
        public static int GetGrayDepth2(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase temp;
            List<int> zoneBgrayDepth = new List<int>();
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (lowPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue)
                        && !zoneBgrayDepth.Contains(temp.GrayBitInfoList[i].GrayBit))
                    {
                        zoneBgrayDepth.Add(temp.GrayBitInfoList[i].GrayBit);
                    }
                }
            }
            return zoneBgrayDepth.Count;
        }

        public static int GetMinOEFromHighPartZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // Seeding with the first width is valid because that entry always belongs to the
                // high list; the loop then keeps the smallest high-list width.
                result = temp.GrayBitInfoList[0].OeWidthValue;
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (highPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue)
                        && temp.GrayBitInfoList[i].OeWidthValue < result)
                    {
                        result = temp.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return result;
        }

        public static int GetMinOEFromLowPartZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // The seed is the first width, which sits in the high list, so a low-list width
                // only replaces it when smaller; if none is smaller, the first width is what comes
                // back.
                result = temp.GrayBitInfoList[0].OeWidthValue;
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (lowPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue)
                        && temp.GrayBitInfoList[i].OeWidthValue < result)
                    {
                        result = temp.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts high-list entries whose GrayBit equals the number of distinct low-list gray bits
        /// from GetGrayDepth2. Example: if low-list entries span GrayBits 0, 1 and 2, the target is
        /// 3 and only high-list entries with GrayBit 3 are counted. The table file is read twice,
        /// once inside GetGrayDepth2 and once here.
        /// </summary>
        public static int GetPartNumOfHighPartZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int maxWeight = GetGrayDepth2(grayDepth, subFields, chip);
            int result = 0;

            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (highPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue)
                        && temp.GrayBitInfoList[i].GrayBit == maxWeight)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts low-list entries whose GrayBit is 0, since minWeight is fixed at 0; the result is
        /// 0 when no table matches.
        /// </summary>
        public static int GetPartNumOfLowPartZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int minWeight = 0;
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (lowPartList.Contains(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].GrayBit == minWeight)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Chooses one of three subfield counting rules, then adds extra subfields for low-gray
        /// query modes under Normal realization only. HHRealize and HHHHHMode use their own lookups
        /// only when IsSupportHGHRMode accepts the depth and mode; otherwise the traditional
        /// halving sum is used.
        /// </summary>
        public static int GetSubFieldNumPerRef(int grayScale, GrayModeType grayMode, GrayRealizeType realizeMode, LowGrayQueryMode queryMode)
        {
            int subFieldNumPerRef = 0;

            if (realizeMode == GrayRealizeType.HHRealize && IsSupportHGHRMode(grayScale, grayMode))
            {
                subFieldNumPerRef = GetHGHRSubFieldNumPerRef(grayScale, grayMode);
            }
            else if (realizeMode == GrayRealizeType.HHHHHMode && IsSupportHGHRMode(grayScale, grayMode))
            {
                subFieldNumPerRef = GetGrayFirstSubFieldNumPerRef(grayScale, grayMode);
            }
            else
            {
                subFieldNumPerRef = GetTraditionalSubFieldNumPerRef(grayScale, grayMode);
            }

            // Example: grayScale 10 in HLMODE gives a traditional count of 21, and LOWGRAY_8
            // raises it to 24; with LOWGRAY_16 it would be 28. Other realize types never get these
            // additions.
            if (realizeMode == GrayRealizeType.Normal && queryMode == LowGrayQueryMode.LOWGRAY_8)
            {
                subFieldNumPerRef += 3;
            }
            else if (realizeMode == GrayRealizeType.Normal && queryMode == LowGrayQueryMode.LOWGRAY_16)
            {
                subFieldNumPerRef += 7;
            }
            return subFieldNumPerRef;
        }

        /// <summary>
        /// Sums a halving series over grayScale steps, starting at GetSubFieldNumForBit15 and never
        /// dropping below 1. Example: grayScale 10 in HLMODE starts at 8 and gives
        /// 8+4+2+1+1+1+1+1+1+1 = 21. For a positive grayScale outside 8-16 the start is 0, the
        /// floor raises it to 1 after the first step, and the result is grayScale - 1.
        /// </summary>
        private static int GetTraditionalSubFieldNumPerRef(int grayScale, GrayModeType grayMode)
        {
            int weightOfMaxBit = GetSubFieldNumForBit15(grayScale, grayMode);

            int result = 0;
            int currentSubFieldNum = weightOfMaxBit;
            for (int i = grayScale - 1; i >= 0; i--)
            {
                result += currentSubFieldNum;
                currentSubFieldNum /= 2;
                if (currentSubFieldNum < 1)
                {
                    currentSubFieldNum = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Fixed lookup by depth band and gray mode. Pairs not listed, such as depth 8 or 9 with
        /// any mode but UHHMODE, or depths outside 8-16, give 0; only the 13-16 band has a default
        /// for other modes. Since IsSupportHGHRMode returns true for depths outside 8-16,
        /// GetSubFieldNumPerRef can reach this lookup with such a depth and get 0.
        /// </summary>
        private static int GetHGHRSubFieldNumPerRef(int grayScale, GrayModeType grayMode)
        {
            int result = 0;
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 144;
                            break;

                        case GrayModeType.UHMODE:
                            result = 80;
                            break;

                        case GrayModeType.HLMODE:
                            result = 48;
                            break;

                        default:
                            result = 80;
                            break;
                    }
                    break;

                case 10:
                case 11:
                case 12:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 80;
                            break;

                        case GrayModeType.UHMODE:
                            result = 48;
                            break;
                    }
                    break;

                case 8:
                case 9:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 48;
                            break;
                    }
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same shape as GetHGHRSubFieldNumPerRef with larger values in each case; unlisted depth
        /// and mode pairs likewise give 0.
        /// </summary>
        private static int GetGrayFirstSubFieldNumPerRef(int grayScale, GrayModeType grayMode)
        {
            int result = 0;
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 192;
                            break;

                        case GrayModeType.UHMODE:
                            result = 128;
                            break;

                        case GrayModeType.HLMODE:
                            result = 96;
                            break;

                        default:
                            result = 128;
                            break;
                    }
                    break;

                case 10:
                case 11:
                case 12:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 128;
                            break;

                        case GrayModeType.UHMODE:
                            result = 96;
                            break;
                    }
                    break;

                case 8:
                case 9:
                    switch (grayMode)
                    {
                        case GrayModeType.UHHMODE:
                            result = 96;
                            break;
                    }
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// 获取某种灰阶、灰度模式下15bit对应的子场数。
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>

        public static int GetSubFieldNumForBit15(int grayScale, GrayModeType grayMode)
        {
            // Depth bands 13-16, 10-12 and 8-9 each return a power of two that doubles from HLMODE
            // to UHMODE to any other mode, and each band doubles the one below it: 16/32/64,
            // 8/16/32, 4/8/16. Any depth outside 8-16 returns 0.
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    if (grayMode == GrayModeType.HLMODE)
                    {
                        return 16;
                    }
                    else if (grayMode == GrayModeType.UHMODE)
                    {
                        return 32;
                    }
                    return 64;

                case 10:
                case 11:
                case 12:
                    if (grayMode == GrayModeType.HLMODE)
                    {
                        return 8;
                    }
                    else if (grayMode == GrayModeType.UHMODE)
                    {
                        return 16;
                    }
                    return 32;

                case 8:
                case 9:
                    if (grayMode == GrayModeType.HLMODE)
                    {
                        return 4;
                    }
                    else if (grayMode == GrayModeType.UHMODE)
                    {
                        return 8;
                    }
                    return 16;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// 判断灰阶是否可以使用高刷模式
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>
        public static bool IsSupportHGHRMode(int grayScale, GrayModeType grayMode)
        {
            // Depths 8 and 9 allow only UHHMODE, depths 10-12 allow UHHMODE or UHMODE, and every
            // other depth, including values outside 8-16, returns true.
            if (grayScale == 9 || grayScale == 8)
            {
                if (grayMode == GrayModeType.UHHMODE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (grayScale == 10 || grayScale == 11 || grayScale == 12)
            {
                if (grayMode == GrayModeType.UHHMODE || grayMode == GrayModeType.UHMODE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 根据实现方式、灰阶模式、灰阶等级来查询OE表
        /// </summary>
        /// <param name="itemList">OE基本信息列表</param>
        /// <param name="parameters">要查找的OE表项，包括灰度方式、灰阶、灰阶等级</param>
        /// <returns></returns>
        public static bool GetSpecifyDiscriptionItem(List<OEDiscriptionItem> itemList, FindOEDiscriptionItemParams parameters, out OEDiscriptionItem findItem)
        {
            // List.Find returns null when no item matches all three keys. A match whose
            // BitSubFieldsInfoList is empty is also reported as false, though findItem still holds
            // that match.
            findItem = itemList.Find(
                (item) =>
                {
                    if (item.GrayRealize == parameters.GrayRealize
                        && item.GrayMode == parameters.GrayMode
                        && item.GrayBitMode == parameters.GrayBit)
                    {
                        return true;
                    }
                    return false;
                }
                );

            if (findItem == null || findItem.BitSubFieldsInfoList.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据每个对应刷新率时间内子场总个数及部分个数,获取每个部分的子场个数。
        /// </summary>
        /// <param name="subFieldNumPerRef">每个对应刷新率时间内子场总个数</param>
        /// <param name="partNum">具体部分个数</param>
        /// <param name="subFieldList"></param>
        public static void DivideSubFieldNumPerRef(int subFieldNumPerRef, int partNum, out List<byte> subFieldList)
        {
            // Spreads the total so the first remainder parts get one extra. Example: 70 over 32
            // parts is 2 each with remainder 6, giving six 3s then twenty-six 2s. A remainder of
            // exactly 16 with 32 parts is cut to 4, so the parts then sum to 12 less than the
            // total. A partNum of 0 throws on the division, and Convert.ToByte throws if a part
            // exceeds 255.
            subFieldList = new List<byte>();
            int eachSubFieldNum = subFieldNumPerRef / partNum;
            int extraSubFieldNum = subFieldNumPerRef % partNum;

            if (partNum == 32 && extraSubFieldNum == 16)
            {
                extraSubFieldNum = 4;
            }

            for (int i = 0; i < partNum; i++)
            {
                subFieldList.Add(Convert.ToByte((extraSubFieldNum > 0) ? (eachSubFieldNum + 1) : eachSubFieldNum));
                // Letting the counter go below zero does not matter, because only a positive value
                // adds the extra subfield.
                extraSubFieldNum--;
            }
        }

        /// <summary>
        /// 保存look文件中的OE值
        /// </summary>
        /// <param name="chipType"></param>
        /// <param name="grayBit"></param>
        /// <param name="partNumPerRef">部分个数</param>
        /// <param name="grayRealizeType">实现方式，如果是自研灰度方式，需将部分个数乘2</param>
        /// <param name="OEData">OE数据</param>
        /// <returns></returns>
        public static bool SaveLookFileOE(ModuleChipType chipType, int grayBit, int partNumPerRef, GrayRealizeType grayRealizeType, ref byte[] OEData)
        {
            IList<GrayLevelList> grayLevelInfoLs = new List<GrayLevelList>();
            BinarySerialize<IList<GrayLevelList>> instance = new BinarySerialize<IList<GrayLevelList>>();
            // The gray-level file is read again on each call; if the read fails, false is returned
            // and OEData is left as the caller passed it.
            if (!instance.DeSerialize(COLORTEMP_GRAYLEVEINFO_FILENAME, ref grayLevelInfoLs))
            {
                return false;
            }

            List<GrayLevelData> dataList = null;
            // For Custom realization the refresh key is doubled before the lookup, so 16 parts
            // match an entry whose RefreshRate is 32.
            if (grayRealizeType == GrayRealizeType.Custom)
            {
                partNumPerRef *= 2;
            }
            for (int i = 0; i < grayLevelInfoLs.Count; i++)
            {
                XmlFileData dataInfo = grayLevelInfoLs[i].XmlFileDataValue;
                // int.Parse throws if a stored GrayLevel is not numeric; the first entry matching
                // both the gray bit and the refresh key is used.
                if (int.Parse(dataInfo.GrayLevel) == grayBit && dataInfo.RefreshRate == partNumPerRef)
                {
                    dataList = grayLevelInfoLs[i].GrayLevelDataList;
                    break;
                }
            }

            // With no matching entry OEData is not replaced and false is returned.
            if (dataList == null) return false;


            //1024个字节
            if (chipType == ModuleChipType.Chip_MY9868
                || chipType == ModuleChipType.Chip_ICN2038 || chipType == ModuleChipType.Chip_MY9862
                || chipType == ModuleChipType.Chip_SM16237 || chipType == ModuleChipType.Chip_SM16227
                || chipType == ModuleChipType.Chip_SM16207S)
            {
                // For these chips each entry fills two bytes of a 4-byte group in a 512-byte
                // buffer, and only the low nibble of DataA and DataB is kept, shifted into the
                // high nibble. Entries 0-127 use bytes 0 and 2 of group i; the other bytes of each
                // group are left at 0 unless filled by the loop below.
                OEData = new byte[512];//1024个字节，一组4个字节
                int index = 0;
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (i >= 128)//后面的OE，交叉放进数组的后一半
                    {
                        // Entries from 128 on go back to group 0 at bytes 1 and 3, so entry 128
                        // shares group 0 with entry 0, entry 129 shares group 1 with entry 1, and
                        // so on. Example: DataA 0x1A is masked to 0xA and stored as 0xA0.
                        OEData[index * 4 + 1] = (byte)((dataList[i].DataA & 0x0f) << 4);
                        OEData[index * 4 + 3] = (byte)((dataList[i].DataB & 0x0f) << 4);
                        index++;
                    }
                    else//地址0到255
                    {
                        OEData[i * 4] = (byte)((dataList[i].DataA & 0x0f) << 4);
                        OEData[i * 4 + 2] = (byte)((dataList[i].DataB & 0x0f) << 4);
                    }
                }
            }
            else
            {
                // The remaining chips get a 1024-byte buffer with one 4-byte group per entry j at
                // offset 4*j, so at most 256 entries fit. Each group mixes the low nibbles of
                // DataA and DataB with log2 of the first entry's DataC divided by this entry's
                // DataC and DataD, each taken to 4 bits.
                OEData = new byte[1024];//1024个字节，一组4个字节
                // firstDataC is the shared numerator for every ratio: an entry whose DataC equals
                // it gives log2(1) = 0, and one with half of it gives 1.
                int firstDataC = dataList[0].DataC;
                for (int j = 0; j < dataList.Count; j++)
                {
                    if (j < 128)//地址0到255  前128个OE
                    {
                        // When DataD is 0, every nibble that would hold the DataD ratio is set to
                        // 0x0f instead, and no division by DataD takes place.
                        if (dataList[j].DataD != 0)
                        {
                            // Layout for j below 128: byte 0 = DataA nibble and C ratio, byte 1 =
                            // C ratio and D ratio, byte 2 = DataB nibble and D ratio, byte 3 = C
                            // ratio and D ratio. Example: DataA 3, firstDataC 64, DataC 16, DataD
                            // 32 give byte 0 = 0x32 and byte 1 = 0x21.
                            OEData[4 * j] = (byte)((dataList[j].DataA & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f));
                            OEData[4 * j + 1] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataD, 2) & 0x0f));
                            OEData[4 * j + 2] = (byte)((dataList[j].DataB & 0x0f) << 4 | ((int)Math.Log((double)firstDataC / dataList[j].DataD, 2) & 0x0f));
                            OEData[4 * j + 3] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataD, 2) & 0x0f));

                        }
                        else
                        {
                            OEData[4 * j] = (byte)((dataList[j].DataA & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f));
                            OEData[4 * j + 1] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | 0x0f);
                            OEData[4 * j + 2] = (byte)((dataList[j].DataB & 0x0f) << 4 | 0x0f);
                            OEData[4 * j + 3] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | 0x0f);
                        }
                    }
                    else//后面的OE  一个地址对应扫描线中从第0个到第7个扫描线的OE表，每个值用4bit表示一个扫描线OE
                    {
                        if (dataList[j].DataD != 0)
                        {
                            // From entry 128 on the nibbles are placed in a different order: byte
                            // 0 = C and D ratios, byte 1 = DataA nibble and C ratio, byte 2 = C
                            // and D ratios, byte 3 = DataB nibble and D ratio.
                            OEData[4 * j] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataD, 2) & 0x0f));
                            OEData[4 * j + 1] = (byte)((dataList[j].DataA & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f));
                            OEData[4 * j + 2] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataD, 2) & 0x0f));
                            OEData[4 * j + 3] = (byte)((dataList[j].DataB & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataD, 2) & 0x0f));
                        }
                        else
                        {
                            // Same order as the branch above, with 0x0f in every slot that would
                            // hold the D ratio.
                            OEData[4 * j] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | 0x0f);
                            OEData[4 * j + 1] = (byte)((dataList[j].DataA & 0x0f) << 4 | ((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f));
                            OEData[4 * j + 2] = (byte)(((int)Math.Log(firstDataC / dataList[j].DataC, 2) & 0x0f) << 4 | 0x0f);
                            OEData[4 * j + 3] = (byte)((dataList[j].DataB & 0x0f) << 4 | 0x0f);
                        }
                    }
                }

                //如果是自研灰度方式
                if (grayRealizeType == GrayRealizeType.Custom)
                {
                    // For Custom realization, byte 3 of each even group is swapped with byte 3 of
                    // the next group, stepping 8 bytes at a time: bytes 3 and 7, then 11 and 15,
                    // and so on over all 128 pairs of groups in the 1024-byte buffer.
                    for (int i = 0; i < OEData.Length / 8; i++)
                    {
                        byte temp = OEData[i * 8 + 3];
                        OEData[i * 8 + 3] = OEData[i * 8 + 7];
                        OEData[i * 8 + 7] = temp;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取16237DS的OE文件，4个字节一组
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static byte[] Get16237DSOEData(int grayDepth, int subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase temp;

            byte[] result = null;
            byte low1bitsZoneWeight = 0;
            byte low2bitsZoneWeight = 0;
            byte flag0 = 0;
            // flag0 and flag1 are 2-bit markers for the two entries of a pair, 3 when the width is
            // in the high list and 0 otherwise; both are set again inside the loop before being
            // used.
            byte flag1 = 3;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // Two bytes are allocated per entry and entries are handled in pairs, each pair
                // filling one 4-byte group. With an odd entry count the last entry is skipped and
                // the final two bytes stay 0; null is returned when no table matches.
                result = new byte[temp.GrayBitInfoList.Count * 2];

                List<int> highPartList;
                List<int> lowPartList;
                GetHighAndLowPartsList(temp, out highPartList, out lowPartList);

                // Each width's weight is taken against the maximum of the list it belongs to,
                // through GetPartWeight, so high-list and low-list widths are scaled separately.
                int highPartMax = GetMaxValueOfParts(highPartList);
                int lowPartMax = GetMaxValueOfParts(lowPartList);

                for (int i = 0; i < temp.GrayBitInfoList.Count / 2; i++)
                {
                    GrayScaleInfo.GrayBitInfo low1bit = temp.GrayBitInfoList[i * 2];
                    GrayScaleInfo.GrayBitInfo low2bit = temp.GrayBitInfoList[i * 2 + 1];
                    if (highPartList.Contains(low1bit.OeWidthValue))
                    {
                        low1bitsZoneWeight = GetPartWeight(highPartMax, low1bit.OeWidthValue);
                        flag0 = 3;
                    }
                    else
                    {
                        low1bitsZoneWeight = GetPartWeight(lowPartMax, low1bit.OeWidthValue);
                        flag0 = 0;
                    }

                    if (highPartList.Contains(low2bit.OeWidthValue))
                    {
                        low2bitsZoneWeight = GetPartWeight(highPartMax, low2bit.OeWidthValue);
                        flag1 = 3;
                    }
                    else
                    {
                        low2bitsZoneWeight = GetPartWeight(lowPartMax, low2bit.OeWidthValue);
                        flag1 = 0;
                    }

                    // Byte 0 holds 15 minus the distance of the first entry's GrayBit below
                    // grayDepth - 1 in its high nibble, then flag0 in bits 3-2 and flag1 in bits
                    // 1-0. Example: grayDepth 16, GrayBit 15, flag0 3, flag1 0 give 0xF0 | 0x0C =
                    // 0xFC.
                    result[i * 4] = (byte)(((0xf - (grayDepth - 1 - low1bit.GrayBit)) << 4) & 0xf0 | ((flag0 & 0x3) << 2 | flag1 & 0x3));
                    // Byte 1 packs the two weights as nibbles, the first entry's weight on top;
                    // weights 2 and 1 give 0x21. Byte 2 repeats the byte 0 layout with the second
                    // entry's GrayBit, and byte 3 copies byte 1.
                    result[i * 4 + 1] = (byte)((low1bitsZoneWeight << 4) & 0xf0 | low2bitsZoneWeight);
                    result[i * 4 + 2] = (byte)(((0xf - (grayDepth - 1 - low2bit.GrayBit)) << 4) & 0xf0 | ((flag0 & 0x3) << 2 | flag1 & 0x3));
                    result[i * 4 + 3] = result[i * 4 + 1];
                }
            }
            return result;
        }

        /// <summary>
        /// Starts from 0, so a null or empty list, or one holding only non-positive values, gives
        /// 0.
        /// </summary>
        private static int GetMaxValueOfParts(List<int> partsList)
        {
            int result = 0;

            if (partsList == null || partsList.Count == 0)
            {
                return 0;
            }

            for (int i = 0; i < partsList.Count; i++)
            {
                if (partsList[i] > result)
                {
                    result = partsList[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Halves maxOEWidth until curOEWidth falls in the band from max/2 to max/2 + 1, counting
        /// from 1. Example: max 96 with cur 48 gives 1; cur 24 or 25 gives 2 (96 to 48, then 24
        /// lies in 24-25). If no band matches before the half reaches 0, the result is 1 plus the
        /// number of halvings done.
        /// </summary>
        public static byte GetWeightFromAZone(int maxOEWidth, int curOEWidth)
        {
            byte result = 1;

            if (curOEWidth == maxOEWidth) return 0;

            while (maxOEWidth / 2 > 0)
            {
                if (curOEWidth >= maxOEWidth / 2 && curOEWidth <= maxOEWidth / 2 + 1)
                {
                    return result;
                }
                else
                {
                    result++;
                    maxOEWidth /= 2;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts halvings until max/2 equals curOEWidth exactly: max 64 with cur 16 gives 2 (64/2
        /// = 32, then 32/2 = 16). curOEWidth must lie on the halving chain below maxOEWidth,
        /// because the loop stops only on an exact match.
        /// </summary>
        public static byte GetWeightFromBZone(int maxOEWidth, int curOEWidth)
        {
            byte result = 1;

            if (maxOEWidth == curOEWidth) return 0;

            while (!(maxOEWidth / 2 == curOEWidth))
            {
                result++;
                maxOEWidth /= 2;
            }

            return result;
        }

        /// <summary>
        /// Equal widths weigh 0. A power-of-two maximum uses the exact halving count of
        /// GetWeightFromBZone, and any other maximum uses the banded count of GetWeightFromAZone,
        /// which also accepts a width one above the half, such as 49 under 96.
        /// </summary>
        private static byte GetPartWeight(int maxOEWidth, int curOEWidth)
        {
            if (curOEWidth == maxOEWidth)
            {
                return 0;
            }
            else if (IsBelongToBZone(maxOEWidth))
            {
                return GetWeightFromBZone(maxOEWidth, curOEWidth);
            }
            else
            {
                return GetWeightFromAZone(maxOEWidth, curOEWidth);
            }
        }

        /// <summary>
        /// True only for the eleven powers of two from 1 to 1024; unlike IsPowerOfTwo, 0 and values
        /// of 2048 and above give false.
        /// </summary>
        private static bool IsBelongToBZone(int oeWidthValue)
        {
            switch (oeWidthValue)
            {
                case 1:
                case 2:
                case 4:
                case 8:
                case 16:
                case 32:
                case 64:
                case 128:
                case 256:
                case 512:
                case 1024:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Counts entries whose width is not a power of two from 1 to 1024 and whose GrayBit equals
        /// the distinct low-list gray-bit count from GetGrayDepth2, like GetPartNumOfHighPartZone
        /// but splitting with IsBelongToBZone.
        /// </summary>
        public static int GetPartNumOfZoneA(int grayDepth, int subFields, ModuleChipType chip)
        {
            int maxWeight = GetGrayDepth2(grayDepth, subFields, chip);
            int result = 0;

            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (!IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].GrayBit == maxWeight)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts entries with a power-of-two width whose GrayBit is 0, since the value compared
        /// against is result, which stays 0 throughout.
        /// </summary>
        public static int GetPartNumOfZoneB(int grayDepth, int subFields, ModuleChipType chip)
        {
            int minWeight = GetMinOEFromBZone(grayDepth, subFields, chip);
            int result = 0;
            int partNum = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].GrayBit == result)
                    {
                        partNum++;
                    }
                }
            }
            return partNum;
        }

        /// <summary>
        /// Finds the largest banded weight among widths that are not powers of two, measured
        /// against the first entry's width. Example: first width 96 with other widths 48 and 24
        /// gives 2, since 48 weighs 1 and 24 weighs 2.
        /// </summary>
        public static int GetMaxWeightOfHighPartFromAZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                int maxOE = temp.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (!IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && result < GetWeightFromAZone(maxOE, temp.GrayBitInfoList[i].OeWidthValue))
                    {
                        result = GetWeightFromAZone(maxOE, temp.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the largest exact halving count among power-of-two widths, measured against the
        /// widest of them from GetMaxOEOfBZone. Example: widths 64, 32 and 8 give 3, since 8 is
        /// three halvings below 64.
        /// </summary>
        public static int GetMaxWeightOfHighPartFromBZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                int maxOE = GetMaxOEOfBZone(temp);
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && result < GetWeightFromBZone(maxOE, temp.GrayBitInfoList[i].OeWidthValue))
                    {
                        result = GetWeightFromBZone(maxOE, temp.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            return result;
        }

        public static int GetMinOEFromBZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // Seeded with the first width whatever its kind, so if no power-of-two width is
                // smaller than it, the first width is returned.
                result = temp.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].OeWidthValue < result)
                    {
                        result = temp.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return result;
        }

        public static int GetMinOEFromAZone(int grayDepth, int subFields, ModuleChipType chip)
        {
            int result = 0;
            GrayScaleInfoBase temp;
            if (GetGrayScaleInfo(grayDepth, subFields, chip, out temp))
            {
                // Seeded with the first width whatever its kind, so a width that is not a power of
                // two replaces it only when smaller; otherwise the first width comes back.
                result = temp.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
                {
                    if (!IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].OeWidthValue < result)
                    {
                        result = temp.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Widest power-of-two width of all entries; starts from 1, so a table with none gives 1.
        /// </summary>
        private static int GetMaxOEOfBZone(GrayScaleInfoBase temp)
        {
            int result = 1;
            for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
            {
                if (IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].OeWidthValue > result)
                {
                    result = temp.GrayBitInfoList[i].OeWidthValue;
                }
            }
            return result;
        }
    }
}
