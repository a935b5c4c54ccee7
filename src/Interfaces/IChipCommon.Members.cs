/*
 * Adds to the partial chip plug-in contract its views, its plug-in attribute, its register data
 * and its list of frequency entries. AddItem, EditItem, CopyItem and RemoveItem change that list.
 * MainWindow is marked to be skipped by Json.NET serialization, and the register members carry
 * DataType tags. InitParam and AfterInitParam form a two-step setup.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Model;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace ChipCommon.Interfaces
{
    public partial interface IChipCommon
    {
        /// <summary>
        /// 驱动IC主界面
        /// </summary>
        [JsonIgnore]
        UserControl MainWindow { get; set; }

        UserControl AddFrequency { get; set; }

        ChipPluginAttribute ChipPlugin { get; set; }

        /// <summary>
        /// 初始化界面参数
        /// </summary>
        void InitParam(TransferState transferState);

        /// <summary>
        /// 初始化数据同步后参数，数据同步只初始化了主界面参数，下面的是根据当前界面需求来初始化的
        /// </summary>
        void AfterInitParam();

        /// <summary>
        /// 添加项目
        /// </summary>
        void AddItem(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// Removes an entry by position, unlike the other item operations, which take an
        /// AddFrequencyModel.
        /// </summary>
        void RemoveItem(int index);

        /// <summary>
        /// 默认频率，和界面上初始化为默认的
        /// </summary>
        List<AddFrequencyModel> FrequencyDefaults { get; set; }

        /// <summary>
        /// Tagged DriveRegister, which sets it apart from the two CodingRegister-tagged members
        /// below.
        /// </summary>
        [DataType(DataTypeEnum.DriveRegister)]
        List<RegisterModel> Register { get; set; }

        /// <summary>
        /// Nested lists: an outer list of groups, where each group is an inner list of CodeRegister
        /// entries.
        /// </summary>
        [DataType(DataTypeEnum.CodingRegister)]
        List<List<CodeRegister>> CodeRegister { get; set; }

        /// <summary>
        /// Shares the CodingRegister tag with CodeRegister but holds untyped objects.
        /// </summary>
        [DataType(DataTypeEnum.CodingRegister)]
        List<Object> CodeChipList { get; set; }
        /// <summary>
        /// Register的选择索引
        /// </summary>
        int SelectIndex { get; set; }

        /// <summary>
        /// VsFreq处于的版本
        /// </summary>
        float VsFreqVersion { get; }

        /// <summary>
        /// 编辑项目
        /// </summary>
        void EditItem(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// 复制项目
        /// </summary>
        void CopyItem(AddFrequencyModel addFrequencyModel);

        string ModeName { get; set; }

        /// <summary>
        /// Typed as object, so consumers must cast it to a concrete group type.
        /// </summary>
        object BPDataGroupExtendV3 { get; set; }

        /// <summary>
        /// A list of untyped objects, kept apart from the single V3 object above.
        /// </summary>
        List<object> BPDataGroupExtend { get; set; }

        /// <summary>
        /// 清除引用
        /// </summary>
        void ClearReference();
    }
}
