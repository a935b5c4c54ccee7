namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 实现者需要序列化
    /// </summary>
    public partial interface IChipCommon
    {

    }
}
