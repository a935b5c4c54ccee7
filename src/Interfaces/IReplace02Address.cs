/*
 * Alters a byte array passed by ref, so the caller's array reference may be replaced; smart mode
 * is optional.
 */
namespace ChipCommon.Interfaces
{
    public interface IReplace02Address
    {
        void IReplace02Address(ref byte[] data, bool isSmartMode = false);
    }
}
