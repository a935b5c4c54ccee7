using ChipCommon.Model;
using System;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 芯片特殊属性面板与芯片交互的特殊指令
    /// </summary>
    public partial interface IUCPropertyNotify
    {
        /// <summary>
        /// 需要修改的寄存器值
        /// </summary>
        Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get;set; }

        /// <summary>
        /// 芯片的规定
        /// </summary>
        ChipConfig ChipCFG { get; set; }

        /// <summary>
        /// 设置界面属性的值
        /// </summary>
        /// <param name="register"></param>
        void SetUCPropertyValue(Register register);
    }
}
