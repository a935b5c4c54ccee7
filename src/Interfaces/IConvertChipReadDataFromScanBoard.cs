/*
 * Declares how parameters read from a scan board become chip-related fields of a receiver card
 * passed by ref.
 */
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;

namespace ChipCommon.Interfaces
{
    public interface IConvertChipReadDataFromScanBoard
    {
        void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam,
            ref ReceiverCard card);
    }
}
