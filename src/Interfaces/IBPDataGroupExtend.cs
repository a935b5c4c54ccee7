/*
 * Declares a plug-in data group. It is initialised for a TransferState, returns a flag plus three
 * integers to send, and parses an enable flag with an integer array.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using System;

namespace ChipCommon.Interfaces
{
    public interface IBPDataGroupExtend
    {
        void InitParam(TransferState transferState);

        ChipPluginAttribute ChipPlugin { get; set; }

        Tuple<bool,int, int,int> GetSendData();

        void AfterInitParam();

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="data"></param>
        void ParseData(bool enable, int[] data);
    }
}
