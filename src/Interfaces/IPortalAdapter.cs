using ChipCommon.Model;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Log;
namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 逻辑、数据层与界面交互的规定
    /// </summary>
    public interface IPortalAdapter
    {
        /// <summary>
        /// 对设备驱动芯片进行管理
        /// </summary>
        ChipManager ChipManager { get; }

    }
}
