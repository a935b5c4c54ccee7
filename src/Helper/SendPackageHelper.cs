/*
 * Wraps a payload and its addressing and timing values into a V3 protocol request object, with
 * every optional timing and index argument defaulting to 0.
 */
using ThirdGenProtocolLib;

namespace ChipCommon.Helper
{
    public class SendPackageHelper
    {
        /// <summary>
        /// V3协议
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tag"></param>
        /// <param name="sleepTime"></param>
        /// <param name="timeout"></param>
        /// <param name="afterTimeOut"></param>
        /// <returns></returns>
        public static PackageRequestV3 GetPackageThird(byte[] data, uint tag, int sleepTime = 0, int timeout = 0, int afterTimeOut = 0, int scanboardindex = 0)
        {
            // The tag argument is set as ScanboardAddr, separate from ScanBoardIndex.
            return new PackageRequestV3
            {
                DataThree = data,
                ScanboardAddr = tag,
                Timeout = timeout,
                SleepTime = sleepTime,
                ScanBoardIndex = scanboardindex,
                AfterTimeout = afterTimeOut
            };
        }
    }
}
