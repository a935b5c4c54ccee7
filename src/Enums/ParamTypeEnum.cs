/*
 * Control kind for a FrequencyAttribute parameter; Int (0) is that attribute's default.
 */
namespace ChipCommon.Enums
{
    /// <summary>
    /// 参数类型
    /// </summary>
    public enum ParamTypeEnum
    {
        Int,

        Combox,

        Checkbox,

        TextBlock,
        IntEx,
        TextBox
    }
}
