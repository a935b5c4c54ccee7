/*
 * Holds an assignable callback that receives its arguments as an object array.
 */
using System;

namespace ChipCommon.Interfaces
{
    public interface IRegisterUCPropertyNotify
    {
        Action<object[]> RegNormalUCPropertyNotify { get; set; }
    }
}
