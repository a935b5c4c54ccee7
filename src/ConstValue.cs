/*
 * Holds process-wide folder paths and the currently selected chip handler. The path fields are
 * built from Environment.CurrentDirectory once, when the type is initialized before first use, so
 * a later change of working directory does not move them.
 */
using ChipCommon.Interfaces;
using System;
using System.IO;

namespace ChipCommon
{
    public class ConstValue
    {
        public static readonly string ChipDllPath = Path.Combine(Environment.CurrentDirectory, @"Resource\ChipLib");

        public static readonly string CodeChipDllPath = Path.Combine(Environment.CurrentDirectory, @"Resource\CodeChipLib");

        public static readonly string BasePath = Environment.CurrentDirectory;

        /// <summary>
        /// Shared and mutable; it starts null.
        /// </summary>
        public static IChipCommon NowSelectChipCommon;

        public static readonly string ChipCommonData = Path.Combine(Environment.CurrentDirectory, @"CommonData\");

        public static readonly string BPDataGroupExtendDllPath = Path.Combine(Environment.CurrentDirectory, @"Resource\BPDataGroupExtend");

        /// <summary>
        /// 时钟单位
        /// </summary>
        public const string MHzUnit = "MHz";
    }
}
