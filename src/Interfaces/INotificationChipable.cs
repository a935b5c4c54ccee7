/*
 * Holds an assignable, parameterless callback named for chip algorithm update notices.
 */
using System;

namespace ChipCommon.Interfaces
{
    public interface INotificationChipable
    {
        Action NotificationChipAlgorithUpdate { get; set; }
    }
}
