using ChipCommon.Enums;
using Nova.SampleFrameWork.UI.Wpf;
using System;
using System.Windows;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 帧频属性参数
    /// </summary>
    public class FrequencyAttribute : Attribute
    {
        /// <summary>
        /// 帧频属性参数
        /// </summary>
        public FrequencyAttribute()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="sourceKeyName">资源名称</param>
        /// <param name="proName">绑定属性名称</param>
        /// <param name="enumNumberTypes">限制枚举</param>
        /// <param name="unit">单位</param>
        /// <param name="freqyencyGroupEnum">帧频基础参数组</param>
        /// <param name="minValue">最小值</param>
        /// <param name="maxValue">最大值</param>
        /// <param name="isEnable">是否可用</param>
        /// <param name="paramTypeEnum">参数类型</param>
        /// <param name="stepValue">步长</param>
        /// <param name="verifyMode">校验方式</param>       
        /// <param name="displayName">显示名称</param>
        /// <param name="index">顺序</param>
        /// <param name="strToolTip">提示</param>
        /// <param name="tipKeyName">提示资源名称</param>
        /// <param name="isEnableBindingElementName">IsEnable绑定名称</param>
        /// <param name="IsMaxValueBindingElementName">Max值范围绑定名称</param>
        /// <param name="chipMode">采集模式</param>
        /// <param name="isBPDataGroupExtend">是否是并行数据组扩展属性</param>
        /// <param name="visibility">属性可见性</param>
        public FrequencyAttribute(string name, string sourceKeyName, string proName, EnumNumberTypes enumNumberTypes,
            string unit,
            FreqyencyGroupEnum freqyencyGroupEnum, double minValue = 0, double maxValue = DefaultParm.MaxValue,
            bool isEnable = true, ParamTypeEnum paramTypeEnum = ParamTypeEnum.Int, double stepValue = 1,
            VerifyModeEnum verifyMode = VerifyModeEnum.Numeric,
            string displayName = "", int index = 0, string strToolTip = "", string tipKeyName = "", string isEnableBindingElementName = "",
            string IsMaxValueBindingElementName = "", ChipMode chipMode = ChipMode.Receiver, bool isBPDataGroupExtend = false,Visibility visibility=Visibility.Visible)
        {
            // Defaults describe an enabled integer field in the range 0 to DefaultParm.MaxValue
            // with a step of 1 and numeric checking.
            this.StepValue = stepValue;
            this.ParamTypeEnum = paramTypeEnum;
            this.Name = name;
            this.EnumNumberTypes = enumNumberTypes;
            this.Unit = unit;
            this.FreqyencyGroupEnum = freqyencyGroupEnum;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.IsEnable = isEnable;
            // An empty DisplayName means the text is taken from resources by name.
            this.DisplayName = displayName;
            this.Index = index;
            this.VerifyMode = verifyMode;
            this.StrToolTip = strToolTip;
            this.BindProName = proName;
            this.SourceKeyName = sourceKeyName;
            this.TipKeyName = tipKeyName;
            // The binding element names let the IsEnable and maximum bindings point at other
            // elements without changing the control or this class.
            this.IsEnableBindingElementName = isEnableBindingElementName;
            this.IsMaxValueBindingElementName = IsMaxValueBindingElementName;
            this.ChipModeEnum = chipMode;
            this.IsBPDataGroupExtend = isBPDataGroupExtend;
            this.ParamVisibility = visibility;
        }

        /// <summary>
        /// 界面上要显示的纯文本名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 绑定的属性
        /// </summary>
        public string BindProName { get; set; }

        /// <summary>
        /// 嵌套枚举类型
        /// </summary>
        public EnumNumberTypes EnumNumberTypes { get; set; }
        /// <summary>
        /// 单位类型
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 是帧频基础参数 还是 性能调节 还是 译码驱动参数
        /// </summary>
        public FreqyencyGroupEnum FreqyencyGroupEnum { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue { get; set; }
        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// 当前属性的IsEnable是否是可用的
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 当前属性的IsEnable的绑定元素名称，用于解决不修改类和控件的情况下，通过修改元素名称来更改实际的IsEnable绑定对象。
        /// </summary>
        public string IsEnableBindingElementName { get; set; }

        /// <summary>
        /// 当前属性的Max的绑定元素名称，用于解决不修改类和控件的情况下，通过修改元素名称来更改实际的Max绑定对象。
        /// </summary>
        public string IsMaxValueBindingElementName { get; set; }

        /// <summary>
        /// 参与生成界面控件的类型
        /// </summary>
        public ParamTypeEnum ParamTypeEnum { get; set; }

        /// <summary>
        /// 验证类型
        /// </summary>
        public VerifyModeEnum VerifyMode { get; set; }

        /// <summary>
        /// 输入调节的步长
        /// </summary>
        public double StepValue { get; set; }

        /// <summary>
        /// 显示名称[当长度为 0 时默认按名称取资源]
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 获取或设置该属性在当前数据组中的显示顺序。
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 属性值固定显示到用户页面的说明文字
        /// </summary>
        public string StrToolTip { get; set; }

        /// <summary>
        /// 返回所选芯片的资源Key[通过资源Key返回当前所选资源的名称] ： AddFrequency和EditFrequency中替换%CHIPNAME%为当前所选芯片名称
        /// </summary>
        public string SourceKeyName { get; set; }

        /// <summary>
        /// 提示资源键名
        /// </summary>
        public string TipKeyName { get; set; }

        /// <summary>
        /// 采集模式
        /// </summary>
        public ChipMode ChipModeEnum { get; set; }

        /// <summary>
        /// 是否是并行数据组扩展属性,程序判定使用
        /// </summary>
        public bool IsBPDataGroupExtend { get; set; }

        /// <summary>
        /// 属性可见性
        /// </summary>
        public Visibility ParamVisibility { get; set; }
    }
}
