/*
 * Attribute that tags a member with one DataTypeEnum value; the private parameterless constructor
 * forces each use to name that value.
 */
using System;
using ChipCommon.Enums;

namespace ChipCommon.Attributes
{
    public class DataTypeAttribute : Attribute
    {
        private DataTypeAttribute() { }


        /// <summary>
        /// 数据类型
        /// </summary>
        public DataTypeEnum DataTypeEnum { get; set; }

        /// <param name="dataTypeEnum">数据类型</param>
        public  DataTypeAttribute(DataTypeEnum dataTypeEnum)
        {
            this.DataTypeEnum = dataTypeEnum;
        }
    }
}
