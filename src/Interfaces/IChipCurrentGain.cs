using ChipCommon.Model;
using Nova.DMLayer.Object.XxController;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 电流增益和映射的驱动IC界面相关接口
    /// </summary>
    public interface IChipCurrentGain
    {
        /// <summary>
        /// This register list is settable, so it can be replaced as a whole rather than edited item
        /// by item.
        /// </summary>
        List<RegisterModel> ListTransfer { get; set; }

        /// <summary>
        /// 设置UC内GainInfo
        /// </summary>
        /// <param name="gainInfo"></param>
        void SetGainInfo(GainInfo gainInfo);

        /// <summary>
        /// 获取Uc内GainInfo
        /// </summary>
        /// <returns></returns>
        GainInfo GetGainInfo();
    }
}
