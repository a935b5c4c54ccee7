/*
 * Extends the partial IUCPropertyNotify: one member switches a list of Register entries to normal
 * mode, and another refreshes the view from receiver-card data.
 */
using ChipCommon.Model;
using System;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    public partial interface IUCPropertyNotify
    {
        void SetAllRegisterToNormalMode(List<Register> registers);
        /// <summary>
        /// 更新数据到用户UI界面上
        /// </summary>
        void UpdateDataFromRecvcard();
    }
}
