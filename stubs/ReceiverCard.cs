// Plain stand-ins for the host program's receiver-card data (Nova.DMLayer.Object.*) and image-quality data
// (Common.ImageQuality.CommonData): the members this library reads and writes, and the host's gray-scale
// algorithm, which is not rebuilt here.
using Common.ImageQuality.CommonData;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.RegValue;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nova.DMLayer.Object.ScanBoard
{
    public class ReceiverCard
    {
        public ReceiverCardConstData ConstData { get; set; } = new ReceiverCardConstData();

        public List<object> ChipList { get; set; }

        /// <summary>
        /// A List&lt;object&gt; of (mode name, ModelCommonParam) tuples.
        /// </summary>
        public object ModelCommonParams { get; set; }

        public List<string> Modes { get; set; } = new List<string>();

        public int SelectChipModelIndex { get; set; }

        public MutiModeCalibrationInfo MutiModeCalibrationInfo { get; set; }

        public Dictionary<object, object> ChipListImageQuality { get; set; } = new Dictionary<object, object>();

        public NcpSpace NcpSpace { get; set; } = new NcpSpace();

        public FreVerionEnum? FreqVersion { get; set; }

        public bool? IsVsFreqMode { get; set; }

        public string ChipVersion { get; set; }

        public object Chip { get; set; }
    }

    public class ReceiverCardConstData
    {
        public RegValueGroup[] ChipRegisterGroups { get; set; }

        public CabinetConstructionInfo CabinetConstructionInfo { get; set; } = new CabinetConstructionInfo();

        public CapabilityParamInfo CapabilityParam { get; set; } = new CapabilityParamInfo();
    }

    public class CabinetConstructionInfo
    {
        public List<ModuleInfo> ModuleInfos { get; set; } = new List<ModuleInfo>();

        /// <summary>
        /// The scan points of the cabinet's modules, taken here as one group.
        /// </summary>
        public int GetMaxSumOfScanPointInGroup()
        {
            return ModuleInfos.Sum(module => module.TotalPointInTable);
        }
    }

    public class ModuleInfo
    {
        public ModuleScreenDriverType ScreenDriverType { get; set; }

        public int SerialColorNum { get; set; }

        public int TotalPointInTable { get; set; }
    }

    public class CapabilityParamInfo
    {
        public uint MaxGamma { get; set; }

        public bool IsHighValid { get; set; }

        public uint GrayDepth { get; set; }
    }

    public class NcpSpace
    {
        public int MaxBrightness { get; set; }

        public int PeakBrightness { get; set; }
    }
}

namespace Nova.DMLayer.Object.RegValue
{
    public class RegValueGroup
    {
        public uint Red { get; set; }

        public uint Green { get; set; }

        public uint Blue { get; set; }

        public uint VRed { get; set; }
    }
}

namespace Nova.DMLayer.Object.Cabinet
{
    public static class CabinetConvertHelper
    {
        /// <summary>
        /// The raw blocks read back from a receiver card.
        /// </summary>
        public class RecviverCardReadParam
        {
            public byte[] Address200Data { get; set; }

            public byte[] Address200Offset400Data { get; set; }

            public byte[] SoftWareSpaceData { get; set; }

            public byte[] ChipRegGoupsData { get; set; }

            public byte[] PWMLUT { get; set; }

            public byte[] OddPWMLUT { get; set; }

            public byte[] EvenPWMLUT { get; set; }

            public byte[] PAMLUT_R { get; set; }

            public byte[] PAMLUT_G { get; set; }

            public byte[] PAMLUT_B { get; set; }

            public byte[] PAMLUT { get; set; }
        }
    }
}

namespace Nova.DMLayer.Object.XxController
{
    public class GainInfo
    {
    }
}

namespace Nova.DMLayer.Object
{
    public class MutiModeCalibrationInfo
    {
        public List<OneMutiModePreciseGrayscaleCoef> PreciseGrayscaleCoefsList { get; set; }
    }

    public class OneMutiModePreciseGrayscaleCoef
    {
        public string ModeName { get; set; }

        public List<PreciseGrayscaleCoef> PreciseGrayscaleCoefsList { get; set; }
    }

    /// <summary>
    /// The image-engine coefficients of one scene.
    /// </summary>
    public class PreciseGrayscaleCoef
    {
        public FrequencyTypeEnum FrequencyType { get; set; }

        public float FixedValue { get; set; }

        public float RangeValueMin { get; set; }

        public float RangeValueMax { get; set; }

        public byte[] RGrayCoefData { get; set; }

        public byte[] GGrayCoefData { get; set; }

        public byte[] BGrayCoefData { get; set; }

        public byte[] Magnitude { get; set; }

        public byte[] ColorManageData { get; set; }

        public bool IsHaveColorGamut { get; set; }

        public bool IsHavePreciseGray { get; set; }

        public ColorGamut LEDColorGamnut { get; set; }
    }

    public class ModelCommonParam
    {
        public bool IsCheckAirspace { get; set; }

        public bool PhaseJitter { get; set; }

        public byte GrayCoefficient { get; set; }

        public byte GrayNumber { get; set; }
    }
}

namespace Common.ImageQuality.CommonData
{
    public enum LedType
    {
        Green
    }

    public class ColorItem
    {
        public LedType ColLedType { get; set; }

        public double LedCx { get; set; }

        public double LedCy { get; set; }
    }

    public class OneColorPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Lum { get; set; }
    }

    public class ColorGamut
    {
        public OneColorPoint RedPoint { get; set; }

        public OneColorPoint GreenPoint { get; set; }

        public OneColorPoint BluePoint { get; set; }

        public OneColorPoint WhitePoint { get; set; }

        public List<ColorItem> ColorItemList { get; set; }
    }

    /// <summary>
    /// The key of one collected scene: its mode and frequency.
    /// </summary>
    public class CollectModelParent
    {
        public float CollectHz { get; set; }

        public bool isComplete { get; set; }

        public string ModeName { get; set; }
    }

    public class ImageEngineCollectInfo
    {
        public LEDFineGrayInfo FineGrayInfo { get; set; }

        public LEDColorGamutInfo ColorGamutInfo { get; set; }

        public LEDBrightInfo LEDBrightInfo { get; set; }

        public ImageQualityConfig ImageQualityConfig { get; set; }

        public LowGrayMGInfo LowGrayMGInfo { get; set; }
    }

    public class LEDFineGrayInfo
    {
        public byte[] RGrayCoeffs { get; set; }

        public byte[] GGrayCoeffs { get; set; }

        public byte[] BGrayCoeffs { get; set; }

        public byte[] Magnitudes { get; set; }
    }

    public class LEDColorGamutInfo
    {
        public ColorGamut LEDColorGamnut { get; set; }

        public ColorGamut TargetColorGamnut { get; set; }
    }

    public class LEDBrightInfo
    {
        public int MaxBrightness { get; set; }

        public int PeakBrightness { get; set; }
    }

    public class ImageQualityConfig
    {
        public int CollectHz { get; set; }

        public bool IsO22bit { get; set; }

        public bool IsOGrayscale { get; set; }

        public bool IsOMagicGray { get; set; }

        public bool Is18Bit { get; set; }

        public int SelectBitWide { get; set; }

        public int SelectBitDepth { get; set; }

        public bool IsCheckStartGrayLevel { get; set; }

        public int SelectGrayLevelR { get; set; }

        public int SelectGrayLevelG { get; set; }

        public int SelectGrayLevelB { get; set; }

        public bool IsColorTemperatureSpeedUp { get; set; }
    }

    public class LowGrayMGInfo
    {
        public byte[] PWMLUT { get; set; }

        public byte[] OddPWMLUT { get; set; }

        public byte[] EvenPWMLUT { get; set; }

        public byte[] PAMLUT_R { get; set; }

        public byte[] PAMLUT_G { get; set; }

        public byte[] PAMLUT_B { get; set; }

        public byte[] PAMLUT { get; set; }
    }

    /// <summary>
    /// Stand-in for the host's fine gray-scale algorithm, which is not rebuilt here: the gamma table is empty
    /// and the coefficients are kept as they are.
    /// </summary>
    public static class FineGrayCoefManger
    {
        public static int[] CroppingGrayGammaTable(uint grayDepth, bool isHighValid, int maxGamma)
        {
            return new int[0];
        }

        public static bool GetFineGrayCoef(ref LEDFineGrayInfo fineGrayInfo, int[] grayGammaTable, bool isCheckStartGrayLevel,
            int grayLevelR, int grayLevelG, int grayLevelB, int maxGamma)
        {
            return fineGrayInfo != null;
        }
    }
}
