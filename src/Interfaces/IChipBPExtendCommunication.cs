/*
 * Declares how a receiver card yields packages of a caller-chosen element type, and how parameters
 * read back from a scan board are applied to that card.
 */
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    public interface IChipBPExtendCommunication
    {
        List<TSource> GetPackages<TSource>(ReceiverCard card);

        void AnalysisDataGroupExtendData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam,
            ReceiverCard card);
    }
}
