// Plain stand-ins for the host's gray-scale table records (GrayScaleInfo, Nova.GrayLevelFileInfo) and
// capability enums (Nova.DMLayer.Object.CapabilityParam). The tables are binary-serialized files of the host.
using System;
using System.Collections.Generic;

namespace GrayScaleInfo
{
    [Serializable]
    public class GrayBitInfo
    {
        public int OeWidthValue { get; set; }

        public int GrayBit { get; set; }
    }

    [Serializable]
    public class GrayScaleInfoBase
    {
        public int SeleteGrayBit { get; set; }

        public int PartNumPerRef { get; set; }

        public List<GrayBitInfo> GrayBitInfoList { get; set; } = new List<GrayBitInfo>();
    }
}

namespace Nova.GrayLevelFileInfo
{
    [Serializable]
    public class GrayLevelList
    {
        public XmlFileData XmlFileDataValue { get; set; }

        public List<GrayLevelData> GrayLevelDataList { get; set; }
    }

    [Serializable]
    public class XmlFileData
    {
        public string GrayLevel { get; set; }

        public int RefreshRate { get; set; }
    }

    [Serializable]
    public class GrayLevelData
    {
        public int DataA { get; set; }

        public int DataB { get; set; }

        public int DataC { get; set; }

        public int DataD { get; set; }
    }
}

namespace Nova.DMLayer.Object.CapabilityParam
{
    public enum GrayModeType
    {
        UHHMODE,
        UHMODE,
        HLMODE
    }

    public enum GrayRealizeType
    {
        Normal,
        HHRealize,
        HHHHHMode,
        Custom
    }

    public enum LowGrayQueryMode
    {
        LOWGRAY_8,
        LOWGRAY_16
    }

    public class OETableItem
    {
    }

    public class OEDiscriptionItem
    {
        public GrayRealizeType GrayRealize { get; set; }

        public GrayModeType GrayMode { get; set; }

        public int GrayBitMode { get; set; }

        public List<int> BitSubFieldsInfoList { get; set; } = new List<int>();
    }

    public class FindOEDiscriptionItemParams
    {
        public GrayRealizeType GrayRealize { get; set; }

        public GrayModeType GrayMode { get; set; }

        public int GrayBit { get; set; }
    }
}
