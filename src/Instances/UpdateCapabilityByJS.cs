/*
 * Forwards a capability update to the shared ChipManager's CallToJs.
 */
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Log;
namespace ChipCommon.Instances
{
    public class UpdateCapabilityByJS : IUpdateCapability
    {
        public object UpdateCapability<T>(params object[] param)
        {
            // param needs three items: a ModuleChipType, an object read via ToString, and an
            // object[]. Fewer items or mistyped items throw.
            return NormalSingleton<ChipManager>.Instance.CallToJs(
                (ModuleChipType)param[0], param[1].ToString(), (object[])param[2]);
        }
    }
}
