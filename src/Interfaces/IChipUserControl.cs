using ChipCommon.Enums;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// Every action returns a bool, so a caller can check whether it succeeded before taking the
    /// next step.
    /// </summary>
    public interface IChipUserControl
    {
        bool Save();

        bool Send();

        bool RefreshData();

        bool DataSync();

        /// <summary>
        /// 初始化控件参数
        /// </summary>
        /// <param name="chipName"></param>
        /// <param name="transferState"></param>
        /// <returns></returns>
        bool Init(string chipName, TransferState transferState);

        /// <summary>
        /// 初始化控件参数
        /// </summary>
        /// <param name="chipName"></param>
        /// <param name="codeChipName"></param>
        /// <param name="transferState"></param>
        /// <returns></returns>
        bool Init(string chipName, string codeChipName, TransferState transferState);
    }
}
