using ChipCommon.Model;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using System.Collections.Generic;
using System.Linq;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Registers and register groups whose bytes show where they came from: number i holds
    /// 0x11, i, 0x22, i, 0x33, i, 0x44, i (R, G, B, V little-endian).
    /// </summary>
    internal static class Build
    {
        public static byte[] Bytes(int i)
        {
            return new byte[] { 0x11, (byte)i, 0x22, (byte)i, 0x33, (byte)i, 0x44, (byte)i };
        }

        public static Register Register(int i)
        {
            return new Register { R = Word(i, 0x11), G = Word(i, 0x22), B = Word(i, 0x33), V = Word(i, 0x44) };
        }

        public static List<Register> Registers(int count)
        {
            return Enumerable.Range(0, count).Select(Register).ToList();
        }

        public static RegValueGroup Group(int i)
        {
            return new RegValueGroup { Red = Word(i, 0x11), Green = Word(i, 0x22), Blue = Word(i, 0x33), VRed = Word(i, 0x44) };
        }

        public static ReceiverCard Card(int groupCount)
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, groupCount).Select(Group).ToArray();
            return card;
        }

        /// <summary>
        /// Registers as they are before anything is read into them.
        /// </summary>
        public static List<Register> EmptyRegisters(int count)
        {
            return Enumerable.Range(0, count).Select(i => new Register()).ToList();
        }

        public static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        /// <summary>
        /// Coefficients of a fixed scene, with colour-gamut data whose original red point is (0.5, 0.25, 100.5).
        /// </summary>
        public static PreciseGrayscaleCoef Coefficients(float hz)
        {
            var gamut = new byte[256];
            gamut[0] = 0x05;
            gamut[0x11] = 0x80;
            gamut[0x13] = 0x40;
            gamut[0x14] = 100;
            gamut[0x17] = 0x80;
            return new PreciseGrayscaleCoef
            {
                FrequencyType = FrequencyTypeEnum.Fixed,
                FixedValue = hz,
                RangeValueMin = hz,
                RangeValueMax = hz,
                RGrayCoefData = new byte[] { 1, 1 },
                GGrayCoefData = new byte[] { 2, 2 },
                BGrayCoefData = new byte[] { 3, 3 },
                Magnitude = new byte[] { 4, 4 },
                ColorManageData = gamut,
                IsHaveColorGamut = true,
                IsHavePreciseGray = true
            };
        }

        /// <summary>
        /// A card whose selected mode "Normal" holds the given coefficient sets.
        /// </summary>
        public static ReceiverCard ImageEngineCard(params PreciseGrayscaleCoef[] coefficients)
        {
            var card = new ReceiverCard { Modes = new List<string> { "Normal" } };
            card.MutiModeCalibrationInfo = new MutiModeCalibrationInfo
            {
                PreciseGrayscaleCoefsList = new List<OneMutiModePreciseGrayscaleCoef>
                {
                    new OneMutiModePreciseGrayscaleCoef { ModeName = "Normal", PreciseGrayscaleCoefsList = coefficients.ToList() }
                }
            };
            return card;
        }

        private static uint Word(int i, int low)
        {
            return (uint)(i << 8 | low);
        }
    }
}
