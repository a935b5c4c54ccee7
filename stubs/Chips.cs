// Plain stand-ins for the host program's chip identities, settings and feature flags
// (Nova.DMLayer.Common, Nova.DMLayer.Object, Common.Public.Enums, Common.Params).
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// A driver chip, known by its code.
    /// </summary>
    public sealed class ModuleChipType
    {
        private static readonly string[] Names = { "Chip_MY9868A", "Chip_MY9868", "Chip_ICN2038", "Chip_MY9862", "Chip_SM16237", "Chip_SM16227", "Chip_SM16207S" };

        public static readonly ModuleChipType Chip_MY9868A = new ModuleChipType(1);
        public static readonly ModuleChipType Chip_MY9868 = new ModuleChipType(2);
        public static readonly ModuleChipType Chip_ICN2038 = new ModuleChipType(3);
        public static readonly ModuleChipType Chip_MY9862 = new ModuleChipType(4);
        public static readonly ModuleChipType Chip_SM16237 = new ModuleChipType(5);
        public static readonly ModuleChipType Chip_SM16227 = new ModuleChipType(6);
        public static readonly ModuleChipType Chip_SM16207S = new ModuleChipType(7);

        public ModuleChipType(int chipCode)
        {
            ChipCode = chipCode;
        }

        public int ChipCode { get; }

        /// <summary>
        /// The chip's type name, e.g. "Chip_MY9868A"; a code without a name gives "Chip_" and the code.
        /// </summary>
        public static implicit operator string(ModuleChipType chip)
        {
            return chip.ChipCode > 0 && chip.ChipCode <= Names.Length ? Names[chip.ChipCode - 1] : "Chip_" + chip.ChipCode;
        }

        public static bool operator ==(ModuleChipType left, ModuleChipType right)
        {
            return left?.ChipCode == right?.ChipCode;
        }

        public static bool operator !=(ModuleChipType left, ModuleChipType right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is ModuleChipType other && other.ChipCode == ChipCode;
        }

        public override int GetHashCode()
        {
            return ChipCode;
        }

        /// <summary>
        /// The host maps grouped chip ids here; without groups the pair comes back unchanged.
        /// </summary>
        public static void ConvertGroupChipId(int chipId, byte driverTypePro, out int newChipId, out byte newDriverTypePro)
        {
            newChipId = chipId;
            newDriverTypePro = driverTypePro;
        }
    }

    public enum ModuleScreenDriverType
    {
        FM6483
    }

    public static class ApplicationConstants
    {
        /// <summary>
        /// The chip catalogue, Config\ChipConfig.xml under the current directory at first use.
        /// </summary>
        public static readonly string ChipConfig = Path.Combine(Environment.CurrentDirectory, "Config", "ChipConfig.xml");
    }
}

namespace Common.Public.Enums
{
    public enum FreVerionEnum
    {
        Unknown,
        None,
        Default1920Hz,
        [Description("V1.0")]
        Version_4B,
        [Description("V2.0")]
        Version_5A,
        [Description("V3.0")]
        Version_4A,
        [Description("V2.1")]
        Version_VS,
        Third_Gen_Fre,
        Fourth_Gen_Fre,
        Fifth_Gen_Fre
    }
}

namespace Common.Params
{
    /// <summary>
    /// The host's feature flags; the host sets them.
    /// </summary>
    public class ConstFunctionList
    {
        public static ConstFunctionList Instance { get; } = new ConstFunctionList();

        public bool IsSupportScanCbb { get; set; }

        public bool IsSupportScanP615 { get; set; }

        public bool IsSupport18Bit { get; set; }
    }

    /// <summary>
    /// A program package's ini, read from JSON.
    /// </summary>
    public class ScanCardIni
    {
        public List<Function> functions { get; set; }

        public List<IniChipInfo> ChipSupports { get; set; }
    }

    public class Function
    {
        public string Byte { get; set; }

        public int Bit { get; set; }

        public bool Enable { get; set; }
    }

    public class IniChipInfo
    {
        public int ChipType { get; set; }

        /// <summary>
        /// Hexadecimal, e.g. "0004".
        /// </summary>
        public string ChipCode { get; set; }

        public Dictionary<string, bool> FieldFreqAdaps { get; set; }
    }
}

namespace Nova.DMLayer.Object
{
    public enum FrequencyTypeEnum
    {
        Fixed,
        Range
    }

    /// <summary>
    /// The host's shared state: loaded plug-in assemblies, the card being set up and the chip before it.
    /// </summary>
    public class CommonConstValue
    {
        public static Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();

        public static CommonConstValue Instance { get; } = new CommonConstValue();

        /// <summary>
        /// Held untyped: a field of a WPF type would keep this class from loading where WPF is absent.
        /// </summary>
        private object isShowVirtualRColunm;

        public Visibility IsShowVirtualRColunm
        {
            get { return isShowVirtualRColunm == null ? default(Visibility) : (Visibility)isShowVirtualRColunm; }
            set { isShowVirtualRColunm = value; }
        }

        public ReceiverCard ReceiverCardInstance { get; set; } = new ReceiverCard();

        public object IChip { get; set; }
    }
}
