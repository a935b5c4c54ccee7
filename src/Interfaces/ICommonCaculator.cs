using Nova.DMLayer.Object.ScanBoard;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// The receiver-card counts need the card as input, while the subfield and scan totals take no
    /// arguments.
    /// </summary>
    public interface ICommonCaculator
    {
        /// <summary>
        /// 获取每个子场的总码元个数
        /// </summary>
        /// <returns></returns>
        int GetTotalUnitNumPerSubfield();
        /// <summary>
        /// 获取扫描板每个扫描行需要传送的参考行码元个数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        int GetRefNumPerVs(ReceiverCard receiverCard);
        /// <summary>
        /// 获取扫描板每个扫描行总的码元个数，包括参考行
        /// </summary>
        /// <returns></returns>
        int GetTotalGclkUnitNumPerScan();

        /// <summary>
        /// Brightness efficiency is the only result here returned as a float.
        /// </summary>
        float GetBrightEfficiency();

        int GetM1TranCntNum();

        int GetM2TranCntNum();

        /// <summary>
        /// 获取接收卡每个扫描行需要传送的码元个数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        int GetGclkUnitNumPerScan(ReceiverCard receiverCard);

        /// <summary>
        /// 获取接收卡每个扫描行传送的GCLK个数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        int GetGclkNumPerScan(ReceiverCard receiverCard);

        /// <summary>
        /// The byte return type limits gray depth to the range 0 to 255.
        /// </summary>
        byte GetGrayDepth(ReceiverCard receiverCard);
    }
}
