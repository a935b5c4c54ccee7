namespace ChipCommon.Attributes
{
    /// <summary>
    /// 默认参数
    /// </summary>
    public struct DefaultParm
    {
        /// <summary>
        /// 参数的最大值
        /// </summary>
        public const double MaxValue = 5000;
    }
}
