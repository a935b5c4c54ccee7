/*
 * Registers SampleFrequencySupport through an assembly attribute that names it as "dll,type", and
 * defines two data-group extensions for Chip_MY9868A that share one base class. The base keeps the
 * enable flag and int array passed to ParseData, and GetSendData returns them as a tuple of the
 * flag and the first three ints; InitParam and AfterInitParam do nothing.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using Common.Public.Enums;
using System;

[assembly: GetIsSupportFrequencyAttribte("SampleExtendPlugin.dll,SampleExtendPlugin.SampleFrequencySupport")]

namespace SampleExtendPlugin
{
    /// <summary>
    /// The plug-in's own answer to frame-rate support: none of its chips support it.
    /// </summary>
    public class SampleFrequencySupport : IGetIsSupportFrequency
    {
        /// <summary>
        /// Answers false for every chip name.
        /// </summary>
        public bool GetIsSupportFrequency(string chipName)
        {
            return false;
        }
    }

    /// <summary>
    /// A data-group extension: it keeps the data it parses and sends it back.
    /// </summary>
    public abstract class SampleDataGroupExtend : IBPDataGroupExtend
    {
        public ChipPluginAttribute ChipPlugin { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// Three zeros by default, so GetSendData works before ParseData is called.
        /// </summary>
        public int[] Data { get; set; } = new int[3];

        public void InitParam(TransferState transferState)
        {
        }

        public void AfterInitParam()
        {
        }

        public void ParseData(bool enable, int[] data)
        {
            Enable = enable;
            // The caller's array itself is kept, not a copy; with fewer than three elements
            // GetSendData throws IndexOutOfRangeException, and with null it throws
            // NullReferenceException.
            Data = data;
        }

        public Tuple<bool, int, int, int> GetSendData()
        {
            return Tuple.Create(Enable, Data[0], Data[1], Data[2]);
        }
    }

    /// <summary>
    /// Both classes use the same chip name and differ only in the boolean argument, the version
    /// string and VsFreqVersion.
    /// </summary>
    [ChipPlugin("Chip_MY9868A", "DataGroupExtend", true, "1.0", "Extension for frame version V1.0", VsFreqVersion = FreVerionEnum.Version_4B)]
    public class DataGroupExtendV1 : SampleDataGroupExtend
    {
    }

    [ChipPlugin("Chip_MY9868A", "DataGroupExtend", false, "2.0", "Extension for frame version V2.0", VsFreqVersion = FreVerionEnum.Version_5A)]
    public class DataGroupExtendV2 : SampleDataGroupExtend
    {
    }
}
