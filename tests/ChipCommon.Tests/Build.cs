using ChipCommon.Model;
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

        private static uint Word(int i, int low)
        {
            return (uint)(i << 8 | low);
        }
    }
}
