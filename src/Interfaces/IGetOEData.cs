/*
 * Produces an OE data byte array, with an optional smart-mode switch that defaults to false.
 */
namespace ChipCommon.Interfaces
{
    public interface IGetOEData
    {
        /// <summary>
        /// 获取整带中oeParam
        /// </summary>
        /// <returns></returns>
        byte[] GetOEData(bool isSmartMode = false);
    }
}
