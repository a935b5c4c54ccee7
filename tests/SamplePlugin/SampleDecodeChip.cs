using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;

[assembly: Chip(ChipTypeEnum.DecodingChip, ChipFactoryEnum.CHIPONE, "Chip_ICN2013", "1.0.0", "Sample decode chip", "2026-12-14")]

namespace SamplePlugin
{
    /// <summary>
    /// A decode chip as a plug-in gives it: marked with ChipPlugin and rebuilt from JSON.
    /// </summary>
    [ChipPlugin("Chip_ICN2013", "DecodingChip", false, "1.0", "Sample decode chip")]
    public class SampleDecodeChip : IDecodeChipCommon
    {
        public ChipPluginAttribute ChipPlugin { get; set; }

        public int RowCount { get; set; } = 16;

        public TransferState State { get; set; } = TransferState.Refresh;

        public void InitParam(TransferState transferState)
        {
            State = transferState;
        }
    }
}
