using ChipCommon.Enums;
using ChipCommon.Model;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 能力界面接口
    /// </summary>
    public interface ICapabilityBase
    {
        /// <summary>
        /// 初始化界面
        /// </summary>
        void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel,bool isFirst = true);

        /// <summary>
        /// 保存UI数据到接收卡
        /// </summary>
        void SaveUIParamToReceiverCard();

        /// <summary>
        /// This is the reverse of SaveUIParamToReceiverCard: receiver card values are copied back
        /// into the UI.
        /// </summary>
        void UpdateReceiverCardToUIParam();

        void UpdateDecodeParamRange();

        /// <summary>
        /// By default this writes the scan count into register 0, from bit 5 down to bit 0. That is
        /// a six-bit field, so values run from 0 to 63.
        /// </summary>
        void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0);
        /// <summary>
        /// 根据单点刷新率和MuxCode自动计算频率
        /// </summary>
        /// <param name="vsfreq">单点刷新率</param>
        void UpdateCapability(float vsfreq = -1);

        /// <summary>
        /// 头码数据转换为16位的数组
        /// </summary>
        /// <param name="index">第几组数据，为0-15</param>
        /// <returns></returns>
        byte[] HeadToArray(int index);

        /// <summary>
        /// 获取添加频率数据模型
        /// </summary>
        /// <returns></returns>
        AddFrequencyModel GetFrequencyModel();

        /// <summary>
        /// 设置控件状态和值
        /// </summary>
        void SetControlStatus();
        /// <summary>
        /// 设置控件数据到字段
        /// </summary>
        void SetParamStatus();

        /// <summary>
        /// These visibility flags are settable, so each implementer decides which optional fields
        /// its screen shows.
        /// </summary>
        bool CtrEndPointVisibility { get; set; }

        bool RowChangPointVisibility { get; set; }

        bool RowBlankingTimeVisibility { get; set; }

        /// <summary>
        /// 清除引用
        /// </summary>
        void ClearReference();

        void UpdateDecodeRamTable();
    }
}
