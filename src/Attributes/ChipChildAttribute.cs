using System;
using ChipCommon.Enums;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 芯片子级属性
    /// </summary>
    public class ChipChildAttribute : Attribute
    {
        /// <summary>
        /// 传入子级属性的完整类型名称
        /// </summary>
        /// <param name="driveUCFullName">用户控件完整类型名称</param>
        public ChipChildAttribute(string driveUCFullName)
        {
            // Holds the full type name of the chip selection control, which is resolved by name
            // elsewhere.
            DriveUCFullName = driveUCFullName;            
        }

        /// <summary> 
        /// 芯片选择界面UI完整类型名称
        /// </summary>
        public string DriveUCFullName { get; set; } 
    }
}
