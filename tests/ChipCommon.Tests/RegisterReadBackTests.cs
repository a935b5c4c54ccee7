/*
 * Feeds raw byte buffers through each ReadScanBoardParamHelper conversion and checks the resulting
 * registers, either field by field or by comparing their GetSpecialGroupBytes serialization with
 * registers built by Build.Registers. Address200 lays register blocks at chosen offsets of a
 * 512-byte buffer for the chip variants that read some registers from there and the rest from
 * ChipRegGoupsData. Buffers one byte too short are also fed in, and a field still reading 99999
 * afterwards is taken as proof that nothing was written.
 */
using ChipCommon.Helper;
using ChipCommon.Model;
using Nova.DMLayer.Object.RegValue;
using System;
using System.Collections.Generic;
using Xunit;
using static Nova.DMLayer.Object.Cabinet.CabinetConvertHelper;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Register data read back from a card, turned into the displayed registers.
    /// </summary>
    public class RegisterReadBackTests
    {
        /// <summary>
        /// Compares through the byte serialization, so every register's R, G, B and V are checked
        /// in one assertion against an expected list of the same count.
        /// </summary>
        private static void AssertRegisters(int count, List<Register> registers)
        {
            Assert.Equal(ChipRegisterHelper.GetSpecialGroupBytes(Build.Registers(count)), ChipRegisterHelper.GetSpecialGroupBytes(registers));
        }

        /// <summary>
        /// Each tuple is (offset, register number): the eight bytes Build.Bytes gives for that
        /// register are copied to that offset, and every byte not covered stays zero;
        /// Tuple.Create(141, 0) puts register 0's block at bytes 141 to 148.
        /// </summary>
        private static byte[] Address200(params Tuple<int, int>[] placements)
        {
            var data = new byte[512];
            foreach (var placement in placements)
            {
                Array.Copy(Build.Bytes(placement.Item2), 0, data, placement.Item1, 8);
            }
            return data;
        }

        [Fact]
        public void RegisterDataIsEightBytesPerRegister()
        {
            var registers = Build.EmptyRegisters(2);
            // Two eight-byte blocks, 16 bytes in all, fill registers 0 and 1.
            ReadScanBoardParamHelper.ConvertRegisterData(Build.Concat(Build.Bytes(0), Build.Bytes(1)), registers);
            AssertRegisters(2, registers);

            var untouched = Build.EmptyRegisters(2);
            // Fifteen bytes is one short of two full blocks; after this and the null call,
            // register 1 is expected to keep its 99999.
            ReadScanBoardParamHelper.ConvertRegisterData(new byte[15], untouched);
            ReadScanBoardParamHelper.ConvertRegisterData(null, untouched);
            Assert.Equal(99999u, untouched[1].R);
        }

        [Fact]
        public void XMChipRegisterDataIsSixBytesPerRegisterWithoutV()
        {
            var registers = Build.EmptyRegisters(2);
            // Each register takes six bytes as three little-endian words, so 0x11, 0x01 becomes
            // 0x111 for register 1's R; there is no fourth word, and V is expected to read 0.
            ReadScanBoardParamHelper.ConvertXMChipRegisterData(new byte[] { 0x11, 0, 0x22, 0, 0x33, 0, 0x11, 1, 0x22, 1, 0x33, 1 }, registers);

            Assert.Equal(new[] { 0x111u, 0x122u, 0x133u, 0u }, new[] { registers[1].R, registers[1].G, registers[1].B, registers[1].V });

            // Eleven bytes is one short of two six-byte registers, so register 1 keeps the 0x111
            // from the call above.
            ReadScanBoardParamHelper.ConvertXMChipRegisterData(new byte[11], registers);
            Assert.Equal(0x111u, registers[1].R);
        }

        [Fact]
        public void MBI5850DataHoldsTwoRegistersThenSixByChannel()
        {
            var data = new byte[48];
            // Each byte holds its own offset, so an expected word such as 0x0D0C names the two
            // bytes, 12 and 13, it came from.
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)i;
            }
            var registers = Build.EmptyRegisters(8);

            ReadScanBoardParamHelper.ConvertChipMBI5850RegisterData(data, registers);

            // Bytes 0 to 11 hold registers 0 and 1 at six bytes each; register 1's R is bytes 6
            // and 7.
            Assert.Equal(new[] { 0x0706u, 0x0908u, 0x0B0Au }, new[] { registers[1].R, registers[1].G, registers[1].B });
            // From byte 12 the buffer runs by channel: six R words for registers 2 to 7 at bytes
            // 12 to 23, then six G words from 24 and six B words from 36, so register 2's G is
            // bytes 24 and 25.
            Assert.Equal(new[] { 0x0D0Cu, 0x1918u, 0x2524u }, new[] { registers[2].R, registers[2].G, registers[2].B });
            Assert.Equal(new[] { 0x1716u, 0x2322u, 0x2F2Eu }, new[] { registers[7].R, registers[7].G, registers[7].B });

            var untouched = Build.EmptyRegisters(8);
            // 47 bytes, one short of the 48 this layout needs, leaves register 0 untouched.
            ReadScanBoardParamHelper.ConvertChipMBI5850RegisterData(new byte[47], untouched);
            Assert.Equal(99999u, untouched[0].R);
        }

        [Fact]
        public void MY9758DataTakesTheFirstTwoRegistersFromAddress200()
        {
            // Registers 0 and 1 sit in the address-200 buffer at offsets 141 and 234, while
            // registers 2 and 3 come in order from the group data.
            var read = new RecviverCardReadParam
            {
                Address200Data = Address200(Tuple.Create(141, 0), Tuple.Create(234, 1)),
                ChipRegGoupsData = Build.Concat(Build.Bytes(2), Build.Bytes(3))
            };
            var registers = Build.EmptyRegisters(4);
            ReadScanBoardParamHelper.ConvertChipMY9758RegisterData(read, registers);
            AssertRegisters(4, registers);

            // Five registers ask for three group blocks but only two are there: register 1 is
            // still filled from address 200 while register 2 keeps 99999.
            var shortRead = Build.EmptyRegisters(5);
            ReadScanBoardParamHelper.ConvertChipMY9758RegisterData(read, shortRead);
            Assert.Equal(0x111u, shortRead[1].R);
            Assert.Equal(99999u, shortRead[2].R);
        }

        [Fact]
        public void MY9758ADataTakesRegisterEightFromTheGroupsOnlyWhenManualOff()
        {
            // Register 6's B word 0x0633 sets the manual flag (bits 15 to 8).
            var read = new RecviverCardReadParam
            {
                Address200Data = Address200(Tuple.Create(141, 0), Tuple.Create(234, 1), Tuple.Create(113, 6), Tuple.Create(245, 7), Tuple.Create(344, 9)),
                ChipRegGoupsData = Build.Concat(Build.Bytes(2), Build.Bytes(3), Build.Bytes(4), Build.Bytes(5), Build.Bytes(8))
            };
            // With byte 118 non-zero, all nine registers match, so register 8 comes from the fifth
            // group block, Build.Bytes(8).
            var manual = Build.EmptyRegisters(9);
            ReadScanBoardParamHelper.ConvertMY9758ARegisterData(read, manual);
            AssertRegisters(9, manual);

            // Register 6's block starts at 113, so its B word is bytes 117 and 118 and byte 118 is
            // the 0x06 high byte; zeroing it clears the flag.
            read.Address200Data[118] = 0;
            var automatic = Build.EmptyRegisters(9);
            ReadScanBoardParamHelper.ConvertMY9758ARegisterData(read, automatic);
            // Register 8 now reads 0x933, the B word of the block at offset 344, instead of the
            // group block, while register 5 still comes from the groups.
            Assert.Equal(0x933u, automatic[8].B);
            Assert.Equal(0x533u, automatic[5].B);
        }

        [Fact]
        public void MBI5864DataHoldsTheFirstTwoRegistersSwapped()
        {
            // Address200Data is empty because this variant reads only the group data, where the
            // first two blocks arrive in the order register 1, register 0.
            var read = new RecviverCardReadParam { Address200Data = new byte[0], ChipRegGoupsData = Build.Concat(Build.Bytes(1), Build.Bytes(0), Build.Bytes(2)) };
            var registers = Build.EmptyRegisters(3);
            ReadScanBoardParamHelper.ConvertChipMBI5864RegisterData(read, registers);
            AssertRegisters(3, registers);

            var untouched = Build.EmptyRegisters(3);
            // Two blocks for three registers: nothing is written, not even the two registers that
            // are present.
            read.ChipRegGoupsData = Build.Concat(Build.Bytes(1), Build.Bytes(0));
            ReadScanBoardParamHelper.ConvertChipMBI5864RegisterData(read, untouched);
            Assert.Equal(99999u, untouched[0].R);
        }

        [Fact]
        public void BytesFillRAndGAndBAndVOnlyFromEightBytes()
        {
            var register = new Register();
            var group = new RegValueGroup();

            // Six bytes give R, G and B; V is expected to read 0.
            ReadScanBoardParamHelper.BytesToRegister(new byte[] { 0x11, 1, 0x22, 1, 0x33, 1 }, register);
            ReadScanBoardParamHelper.BytesToReceiverCard(new byte[] { 0x11, 1, 0x22, 1, 0x33, 1 }, group);
            Assert.Equal(new[] { 0x111u, 0x122u, 0x133u, 0u }, new[] { register.R, register.G, register.B, register.V });
            Assert.Equal(new[] { 0x111u, 0x122u, 0x133u, 0u }, new[] { group.Red, group.Green, group.Blue, group.VRed });

            // An eight-byte block sets V too: the fourth word of Build.Bytes(2) is 0x244.
            ReadScanBoardParamHelper.BytesToRegister(Build.Bytes(2), register);
            ReadScanBoardParamHelper.BytesToReceiverCard(Build.Bytes(2), group);
            Assert.Equal(0x244u, register.V);
            Assert.Equal(0x244u, group.VRed);

            // Five bytes is short of three words, so R keeps 0x211 from the block above; the call
            // with a null group must return without throwing for the test to pass.
            ReadScanBoardParamHelper.BytesToRegister(new byte[5], register);
            ReadScanBoardParamHelper.BytesToReceiverCard(new byte[5], group);
            ReadScanBoardParamHelper.BytesToReceiverCard(Build.Bytes(3), null);
            Assert.Equal(0x211u, register.R);
            Assert.Equal(0x211u, group.Red);
        }
    }
}
