/*
 * Lets an add-frequency view return a success flag and an AddFrequencyModel through a callback
 * that callers can assign.
 */
using ChipCommon.Enums;
using ChipCommon.Model;
using System;

namespace ChipCommon.Interfaces
{
    public interface IAddFrequencyResult
    {
        /// <summary>
        /// 处理添加频率返回的结果
        /// </summary>
        Action<bool, AddFrequencyModel> ReturnResult { get; set; }
    }
}
