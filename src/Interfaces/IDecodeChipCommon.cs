/*
 * Minimal decode-chip contract: a plug-in attribute plus initialisation for a TransferState.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;

namespace ChipCommon.Interfaces
{
    public interface IDecodeChipCommon
    {
        void InitParam(TransferState transferState);

        ChipPluginAttribute ChipPlugin { get; set; }
    }
}
