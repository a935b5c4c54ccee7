/*
 * Exposes an assignable lookup that returns a WPF Control for a FreqyencyGroupEnum group and a
 * control name.
 */
using ChipCommon.Enums;
using System;

namespace ChipCommon.Interfaces
{
    public interface IGetFrequencyControl
    {
        /// <summary>
        /// 通过控件名查找界面上的控件
        /// </summary>
        Func<FreqyencyGroupEnum, string, System.Windows.Controls.Control> FindControl { get; set; }
    }
}
