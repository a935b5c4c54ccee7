/*
 * A generic method that takes any number of object arguments and returns an untyped result.
 */
namespace ChipCommon.Interfaces
{
    public interface IUpdateCapability
    {
        object UpdateCapability<T>(params object[] param);
    }
}
