/*
 * Calls WriteRegisterHelper on a card from Build.Card and a list from Build.Registers holding the
 * same words, then checks that the card's ChipRegisterGroups and the list end up alike. Cases
 * cover each RGBType, a missing card, an index past the end, a reversed bit range, default values
 * and the change callbacks on Register.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using System.Collections.Generic;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Register writes: the card's register group and the displayed register list change alike.
    /// </summary>
    public class RegisterWriteTests
    {
        /// <summary>
        /// Bits 7 to 4 of register 1 get 0xA in the channels the type names; bits 3 to 0 keep 0x1 and the rest 0x1000.
        /// </summary>
        [Theory]
        [InlineData((int)RGBType.R, true, false, false, false)]
        [InlineData((int)RGBType.G, false, true, false, false)]
        [InlineData((int)RGBType.B, false, false, true, false)]
        [InlineData((int)RGBType.V, false, false, false, true)]
        [InlineData((int)RGBType.RGB, true, true, true, false)]
        [InlineData((int)RGBType.All, true, true, true, true)]
        public void SaveRegisterWritesTheChannelsOfTheType(int type, bool red, bool green, bool blue, bool v)
        {
            var card = Build.Card(2);
            var registers = Build.Registers(2);

            // Index 1, bits 7 down to 4, value 0xA: 0x111 becomes 0x1A1 and V's 0x144 becomes
            // 0x1A4, while channels outside the type keep their word.
            WriteRegisterHelper.SaveRegister(card, registers, (RGBType)type, 1, 7, 4, 0xA);

            var group = card.ConstData.ChipRegisterGroups[1];
            Assert.Equal(new[] { red ? 0x1A1u : 0x111u, green ? 0x1A2u : 0x122u, blue ? 0x1A3u : 0x133u, v ? 0x1A4u : 0x144u },
                new[] { group.Red, group.Green, group.Blue, group.VRed });
            // Whatever the type, the list's register 1 must end with the same four words as the
            // card's group.
            Assert.Equal(new[] { group.Red, group.Green, group.Blue, group.VRed }, new[] { registers[1].R, registers[1].G, registers[1].B, registers[1].V });
        }

        [Fact]
        public void SaveRegisterWithoutACardStillWritesTheList()
        {
            var registers = Build.Registers(1);

            // With a null card only the list changes; bits 15 to 0 cover the whole 16-bit word, so
            // R becomes exactly 0xBEEF.
            WriteRegisterHelper.SaveRegister(null, registers, RGBType.R, 0, 15, 0, 0xBEEF);

            Assert.Equal(0xBEEFu, registers[0].R);
        }

        [Theory]
        [InlineData(2, 7, 4)]
        [InlineData(1, 4, 7)]
        public void SaveRegisterChangesNothingPastTheEndOrForReversedBits(int index, int startBit, int endBit)
        {
            var card = Build.Card(2);
            var registers = Build.Registers(2);

            // Index 2 is past the end of two registers, and 4 to 7 puts the start bit below the
            // end bit; either way neither the list nor the card's group changes.
            WriteRegisterHelper.SaveRegister(card, registers, RGBType.All, (ushort)index, (byte)startBit, (byte)endBit, 0xA);

            Assert.Equal(Build.Concat(Build.Bytes(0), Build.Bytes(1)), ChipRegisterHelper.GetSpecialGroupBytes(registers));
            Assert.Equal(Build.Bytes(1), ChipRegisterHelper.GetOneGroupBytes(1, card.ConstData.ChipRegisterGroups));
            // Both lower-level writers return null in these cases.
            Assert.Null(WriteRegisterHelper.WriteReceiverRegister(card, RGBType.All, (ushort)index, (byte)startBit, (byte)endBit, 0xA));
            Assert.Null(WriteRegisterHelper.WriteRegister(registers, RGBType.All, (ushort)index, (byte)startBit, (byte)endBit, 0xA));
        }

        [Fact]
        public void DefaultValuesReplaceTheLowWordOfRedGreenAndBlueOnly()
        {
            var registers = Build.Registers(2);
            registers[1].R = 0x30000;

            // Only the low 16 bits are replaced: 0x30000 keeps its 0x3 above them and becomes
            // 0x3AAAA, and V stays 0x144.
            WriteRegisterHelper.SetRegDefaultValue(registers, 1, 0xAAAA, 0xBBBB, 0xCCCC);
            Assert.Equal(new[] { 0x3AAAAu, 0xBBBBu, 0xCCCCu, 0x144u }, new[] { registers[1].R, registers[1].G, registers[1].B, registers[1].V });

            // Given one value, G and B are expected to take it as well.
            WriteRegisterHelper.SetRegDefaultValue(registers, 0, 0x1234);
            Assert.Equal(new[] { 0x1234u, 0x1234u, 0x1234u, 0x044u }, new[] { registers[0].R, registers[0].G, registers[0].B, registers[0].V });
        }

        [Fact]
        public void ARegisterCallsBackOnAChangeAndNotOnTheSameValue()
        {
            var calls = new List<string>();
            var register = Build.Register(1);
            register.ActionValue = r => calls.Add("1");
            register.ActionValue2 = r => calls.Add("2");
            register.ActionValue3 = r => calls.Add("3");

            // R and V are set to the values they already hold and call nothing; G and B change and
            // each calls the three actions in order, and Action() calls only ActionValue, giving
            // seven entries.
            register.R = 0x111;
            register.G = 0x999;
            register.V = 0x144;
            register.B = 0x999;
            register.Action();

            Assert.Equal(new[] { "1", "2", "3", "1", "2", "3", "1" }, calls);
        }
    }
}
