/*
 * Reports, for a chip name string, whether frequency settings are supported.
 */
namespace ChipCommon.Interfaces
{
    public interface IGetIsSupportFrequency
    {
        bool GetIsSupportFrequency(string chipName);
    }
}
