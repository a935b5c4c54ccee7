/*
 * Models the chip catalog read from an XML file: markers under Drives and Decodes hold series, and
 * series hold ChipConfig entries. ArrayChipMarker loads the file once into the static Instance,
 * flattens the tree into chip lists for drive and decode chips, and edits drive entries in place.
 * A series counts as enabled only when it is not hidden and holds at least one enabled chip, and
 * the filtered queries apply that test before the per-chip flag.
 */
using Nova.DMLayer.Common;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Utilities.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ChipCommon.Model
{
    /// <summary>
    /// 端口信息
    /// </summary>
    public class ChipConfig
    {
        /// <summary>
        /// 芯片Code（分配任务时，用于判定设备能驱动的芯片类型）
        /// </summary>
        public int ChipCode { get; set; }

        /// <summary>
        /// 分组Code
        /// </summary>
        public int GroupCode { get; set; }

        /// <summary>
        /// 驱动类型协议
        /// </summary>
        public byte DriverTypePro { get; set; }

        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipDisplayName { get; set; }

        /// <summary>
        /// 芯片名称转化
        /// </summary>
        public string ChipConvertName { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是否为PWM芯片
        /// </summary>
        public bool IsPWMChip { get; set; }

        /// <summary>
        /// 是否对错地址
        /// </summary>
        public string NumberOfCoincidenceAddr { get; set; }

        /// <summary>
        /// 解码芯片类型
        /// </summary>
        public string DecodeChipType { get; set; } = "";

        /// <summary>
        /// 解码芯片类型协议
        /// </summary>
        public byte DecodeTypePro { get; set; }

        /// <summary>
        /// 智能调屏
        /// </summary>
        public bool IsSupportSmartSetting { get; set; } = false;

        /// <summary>
        /// 是否是串行传输且行列反置
        /// </summary>
        public bool IsRowAndColumnIc { get; set; } = false;

        /// <summary>
        /// 解码芯片类型cbb
        /// </summary>
        public bool IsDecodeTypeCbb { get; set; }

        /// <summary>
        /// Display controls that call ToString show ChipDisplayName.
        /// </summary>
        public override string ToString()
        {
            return ChipDisplayName;
        }
    }

    [XmlRoot("ArrayOfChipConfig")]
    public class ArrayChipMarker
    {
        [XmlElement("Drives")]
        public Drive Drives { get; set; }

        [XmlElement("Decodes")]
        public Decode Decodes { get; set; }

        /// <summary>
        /// Runs once, on first use of the type. An exception from loading surfaces as
        /// TypeInitializationException and leaves the type unusable.
        /// </summary>
        static ArrayChipMarker()
        {
            Instance = Deserialize();
        }

        [XmlIgnore]
        public static ArrayChipMarker Instance { get; set; }

        /// <summary>
        /// Returns whatever XmlHelper puts into the out variable for the
        /// ApplicationConstants.ChipConfig file.
        /// </summary>
        public static ArrayChipMarker Deserialize()
        {
            ArrayChipMarker chipMarker;
            XmlHelper.DeSerializeData(ApplicationConstants.ChipConfig, out chipMarker);
            return chipMarker;
        }

        /// <summary>
        /// Filters twice: series by Serie.IsEnable, then chips by IsEnable. A series with Hide 0
        /// whose chip A is enabled and chip B disabled yields only A, and a hidden series yields
        /// nothing. ChipMarker.Hide is not consulted.
        /// </summary>
        public List<ChipConfig> GetChipInfo()
        {
            return Drives.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs).Where(chip => chip.IsEnable).ToList();
        }

        /// <summary>
        /// Returns every drive chip, hidden or disabled, in file order; every series needs a
        /// non-null ChipConfigs list here.
        /// </summary>
        public List<ChipConfig> GetAllChipInfo()
        {
            return Drives.Markers.SelectMany(marker => marker.Series).SelectMany(series => series.ChipConfigs).ToList();
        }

        /// <summary>
        /// Same filtering as GetChipInfo, over the decode tree.
        /// </summary>
        public List<ChipConfig> GetDecodeChipInfo()
        {
            return Decodes.Markers.SelectMany(marker => marker.Series).Where(series => series.IsEnable).SelectMany(series => series.ChipConfigs).Where(chip => chip.IsEnable).ToList();
        }

        public List<ChipConfig> GetAllDecodeChipInfo()
        {
            return Decodes.Markers.SelectMany(marker => marker.Series).SelectMany(series => series.ChipConfigs).ToList();
        }

        public bool SaveChipInfo(ChipConfig addChip)
        {
            // The saved chip is always enabled. Matching is by ChipDisplayName only and takes the
            // first series in marker order. The lookup reads the static Instance while the
            // fallback reads this object's Drives, so call it on Instance.
            addChip.IsEnable = true;
            var foundSerie = Instance.Drives.Markers.SelectMany(marker => marker.Series).FirstOrDefault(serie => serie.ChipConfigs.Exists(chip => chip.ChipDisplayName == addChip.ChipDisplayName));
            if (foundSerie != null)
            {
                // Unhiding a hidden series first disables all of its chips, so after the
                // replacement below the saved chip is the only enabled one there.
                if (foundSerie.Hide == 1)
                {
                    foundSerie.Hide = 0;
                    foreach (ChipConfig config in foundSerie.ChipConfigs)
                    {
                        config.IsEnable = false;
                    }
                }

                // Replaces only the first entry with that display name; later duplicates stay.
                int index = foundSerie.ChipConfigs.FindIndex(chip => chip.ChipDisplayName == addChip.ChipDisplayName);
                foundSerie.ChipConfigs[index] = addChip;
                return true;
            }
            //如果无替换，则新增
            var other = Drives.Markers.First(marker => marker.Text == "Other");
            // The marker with text Other and its series with memo 未分组 must exist, because First
            // throws InvalidOperationException otherwise.
            var group = other.Series.First(serie => serie.Memo == "未分组");
            group.ChipConfigs.Add(addChip);
            return true;
        }

        /// <summary>
        /// Sets IsEnable on the first drive chip with that display name, so passing true re-enables
        /// it. Returns true even when no chip matches.
        /// </summary>
        public bool DisableChipInfo(string chipName, bool IsEnable = false)
        {
            var foundSerie = Instance.Drives.Markers.SelectMany(marker => marker.Series).FirstOrDefault(serie => serie.ChipConfigs.Exists(chip => chip.ChipDisplayName == chipName));
            if (foundSerie != null)
            {
                ChipConfig chip = foundSerie.ChipConfigs.FirstOrDefault(t => t.ChipDisplayName == chipName);
                if (chip != null)
                {
                    chip.IsEnable = IsEnable;
                }
            }
            return true;
        }
    }

    public class Drive
    {
        /// <summary>
        /// XmlElement on a list reads repeated Marker elements directly inside Drives, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("Marker")]
        public List<ChipMarker> Markers { get; set; }
    }

    public class Decode
    {
        [XmlElement("Marker")]
        public List<ChipMarker> Markers { get; set; }
    }

    public class ChipMarker
    {
        [XmlAttribute("text")]
        public string Text { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("hide")]
        public int Hide { get; set; }

        [XmlElement("Serie")]
        public List<Serie> Series { get; set; }
    }

    public class Serie
    {
        [XmlAttribute("text")]
        public string Text { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("hide")]
        public int Hide { get; set; }

        [XmlAttribute("memo")]
        public string Memo { get; set; }

        [XmlElement("ChipConfig")]
        public List<ChipConfig> ChipConfigs { get; set; }

        /// <summary>
        /// Hide 0 with a null ChipConfigs list gives false, as does Hide 0 with no enabled chip,
        /// and any nonzero Hide gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsEnable => Hide == 0 ? (ChipConfigs?.Exists((p) => p.IsEnable)) == true : false;
    }

    public class ChipModel
    {
        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片类型
        /// </summary>
        public string ChipType { get; set; }

        /// <summary>
        /// 芯片厂商
        /// </summary>
        public string ChipCompany { get; set; }

        /// <summary>
        /// 芯片版本
        /// </summary>
        public string ChipVersion { get; set; }

        /// <summary>
        /// 芯片描述
        /// </summary>
        public string ChipDesc { get; set; }

        /// <summary>
        /// 芯片更新时间
        /// </summary>
        public string ChipUpdateTime { get; set; }

        /// <summary>
        /// 芯片完整文件名
        /// </summary>
        public string FullName { get; set; }
    }

    public class CodeChipModel : GalaSoft.MvvmLight.ViewModelBase
    {
    }
}
