namespace ChipCommon.Attributes
{
    /// <summary>
    /// 获取是否支持帧频属性
    /// </summary>
    public class GetIsSupportFrequencyAttribte : System.Attribute
    {
        /// <summary>
        /// 获取是否支持帧频属性
        /// </summary>
        /// <param name="fullName">完整类型名称</param>
        public GetIsSupportFrequencyAttribte(string fullName)
        {
            // Holds the full type name of the class that tells whether frame rate is supported.
            GetIsSupportFrequencyFullName = fullName;
        }

        /// <summary>
        /// 获取是否支持帧频的完整类型名称
        /// </summary>
        public string GetIsSupportFrequencyFullName { get; set; }

    }
}
