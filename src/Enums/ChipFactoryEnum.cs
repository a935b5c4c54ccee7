/*
 * Lists the chip makers a chip can be tagged with through the ChipFactory setting of
 * ChipAttribute. Each member's Description holds a key built from "Factory_" and a name, while
 * Unknown reuses the same key as ChipTypeEnum.Unknown.
 */
using System.ComponentModel;

namespace ChipCommon.Enums
{
    public enum ChipFactoryEnum
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("Module_unknown_Str")]
        Unknown = 0,

        /// <summary>
        /// Only Unknown has an explicit value, so each later member counts up from it: this one is
        /// 1, the next 2, and so on.
        /// </summary>
        [Description("Factory_CHIPONE")]
        CHIPONE,

        /// <summary>
        /// Macroblock
        /// </summary>
        [Description("Factory_Macroblock")]
        Macroblock,

        [Description("Factory_SHIXIN")]
        SHIXIN,

        [Description("Factory_SM_MICRO")]
        SM_MICRO,

        [Description("Factory_NOVATEK")]
        NOVATEK,

        /// <summary>
        /// 开发者
        /// </summary>
        [Description("Factory_DEVELOPER")]
        DEVELOPER,

        [Description("Factory_CHIP_FOUNTAIN")]
        CHIP_FOUNTAIN,

        [Description("Factory_CETC")]
        CETC,

        [Description("Factory_Raffar_Technology_Corp")]
        Raffar_Technology_Corp,

        [Description("Factory_Sumacro_Technologies_Co")]
        Sumacro_Technologies_Co,

        /// <summary>
        /// Adding a member anywhere but after the last one shifts the numeric value of every member
        /// below it.
        /// </summary>
        [Description("Factory_MY_Semi")]
        MY_Semi,

        /// <summary>
        /// TI
        /// </summary>
        [Description("Factory_TEXAS_INSTRUMENTS")]
        TEXAS_INSTRUMENTS,

        [Description("Factory_FINE_MAD")]
        FINE_MAD,

        [Description("Factory_GWSEMI")]
        GWSEMI,

        [Description("Factory_SiliconCore")]
        SiliconCore,

        /// <summary>
        /// UCS
        /// </summary>
        [Description("Factory_SZUCS")]
        SZUCS,

        [Description("Factory_Big_Cat")]
        Big_Cat,

        [Description("Factory_Technology")]
        Technology,

        [Description("Factory_Double_Microelectronics_Corporation")]
        Double_Microelectronics_Corporation,

        [Description("Factory_Raydium_Semiconductor_Corporation")]
        Raydium_Semiconductor_Corporation,

        /// <summary>
        /// Counting on from Unknown at 0, this member is 21 and the last member is 23, the highest
        /// value in the enum.
        /// </summary>
        [Description("Factory_Originsilicon_Integrated_Circuit_Company")]
        Originsilicon_Integrated_Circuit_Company,

        /// <summary>
        /// TBS
        /// </summary>
        [Description("Factory_TBS")]
        TBS,

        /// <summary>
        /// PURESEMI
        /// </summary>
        [Description("Factory_PURESEMI")]
        PURESEMI
    }
}
