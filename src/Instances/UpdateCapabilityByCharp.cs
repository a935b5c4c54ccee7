/*
 * Declares an empty class with no members or behavior.
 */
namespace ChipCommon.Instances
{
    public class UpdateCapabilityByCharp
    {
    }
}
