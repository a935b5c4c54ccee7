/*
 * Checks the byte layouts that ChipRegisterHelper builds from register groups. These include eight
 * little-endian bytes per group, a six-byte form without the V word, ranges, and single-group
 * lookup, plus one chip's numbering and checksum, another's group choice, and a third's
 * reordering. As groups 0 and 1 show, each word in Build's groups has the group index as its high
 * byte, which makes group positions visible in the bytes.
 */
using ChipCommon.Helper;
using Nova.DMLayer.Object.RegValue;
using System.Linq;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Register bytes and the chip layouts of ChipRegisterHelper.
    /// </summary>
    public class RegisterBytesTests
    {
        [Fact]
        public void GroupBytesHoldEightOrSixLittleEndianBytesPerRegister()
        {
            var registers = Build.Registers(2);

            Assert.Equal(Build.Concat(Build.Bytes(0), Build.Bytes(1)), ChipRegisterHelper.GetSpecialGroupBytes(registers));
            // The six-byte form keeps each register's first three words, low byte first (0x11, 0
            // is group 0's first word), and drops the last two bytes.
            Assert.Equal(new byte[] { 0x11, 0, 0x22, 0, 0x33, 0, 0x11, 1, 0x22, 1, 0x33, 1 }, ChipRegisterHelper.GetSpecialGroupBytesOfSixRegister(registers));
        }

        [Fact]
        public void RangeOfGroupBytesKeepsPositionsAndLeavesTheVWordOut()
        {
            var bytes = ChipRegisterHelper.GetSpecialGroupBytes(Build.Registers(3), 1, 2);

            // All three group slots are kept, 24 bytes in all. Only group 1 is filled, so the end
            // index 2 is exclusive, and its last two bytes, the V word, stay zero.
            Assert.Equal(Build.Concat(new byte[8], new byte[] { 0x11, 1, 0x22, 1, 0x33, 1, 0, 0 }, new byte[8]), bytes);
        }

        [Theory]
        [InlineData(-1, 2)]
        [InlineData(0, 4)]
        [InlineData(2, 1)]
        public void RangeOfGroupBytesIsNullForABadRange(int start, int end)
        {
            // Each case is rejected: a negative start, an end past the three groups, and a start
            // after the end.
            Assert.Null(ChipRegisterHelper.GetSpecialGroupBytes(Build.Registers(3), start, end));
        }

        [Fact]
        public void OneGroupBytesComeFromTheRegisterListOrTheCardGroups()
        {
            Assert.Equal(Build.Bytes(1), ChipRegisterHelper.GetOneGroupBytes(1, Build.Registers(2)));
            Assert.Equal(Build.Bytes(1), ChipRegisterHelper.GetOneGroupBytes(1, Build.Card(2).ConstData.ChipRegisterGroups));
            // Index 2 lies past the two groups, so both overloads return null.
            Assert.Null(ChipRegisterHelper.GetOneGroupBytes(2, Build.Registers(2)));
            Assert.Null(ChipRegisterHelper.GetOneGroupBytes(2, Build.Card(2).ConstData.ChipRegisterGroups));
        }

        [Fact]
        public void ICND2076GroupsCarryTheirNumberAndAChecksum()
        {
            var card = Build.Card(4);
            // Group 3's Red word has its high byte set and its VRed is all ones. The expected 0xA3
            // shows that the high byte is replaced, and the zeros show that VRed is not sent.
            card.ConstData.ChipRegisterGroups[3] = new RegValueGroup { Red = 0xF5AB, Green = 0x1234, Blue = 0x5678, VRed = 0xFFFF };

            var bytes = ChipRegisterHelper.GetICND2076CroupsBytes(card);

            // Bits 8 to 11 of the first word hold the group number 3, its top nibble the checksum 0xA.
            Assert.Equal(new byte[] { 0xAB, 0xA3, 0x34, 0x12, 0x78, 0x56, 0, 0 }, bytes.Skip(24));
            // Four groups at eight bytes each make 32.
            Assert.Equal(32, bytes.Length);
            Assert.Null(ChipRegisterHelper.GetICND2076CroupsBytes(null));
        }

        [Fact]
        public void ChecksumXorsEveryNibbleAndValuePacksTheColours()
        {
            // XORing the twelve nibbles A, B, 0, 3, 3, 4, 1, 2, 7, 8, 5, 6 gives 0xA, the checksum
            // expected in group 3 above; null input gives 0.
            Assert.Equal(0x0A, ChipRegisterHelper.CaculatrCheckSum(new byte[] { 0xAB, 0x03, 0x34, 0x12, 0x78, 0x56 }));
            Assert.Equal(0, ChipRegisterHelper.CaculatrCheckSum(null));
            // Red, Green and Blue fill bits 47 to 32, 31 to 16 and 15 to 0 respectively.
            Assert.Equal(0x000001020304_0506UL, ChipRegisterHelper.GetValue(new RegValueGroup { Red = 0x0102, Green = 0x0304, Blue = 0x0506 }));
        }

        [Fact]
        public void MY9758AGroupsSkipSixAndSevenAndTakeGroupEightOnlyWhenManualOff()
        {
            // With nine groups, 0 to 8, the result leaves out groups 0, 1, 6 and 7.
            var card = Build.Card(9);
            var groupsTwoToFive = Build.Concat(Build.Bytes(2), Build.Bytes(3), Build.Bytes(4), Build.Bytes(5));

            // Bits 15 to 8 of group 6's Blue word flag the manual mode.
            Assert.Equal(Build.Concat(groupsTwoToFive, Build.Bytes(8)), ChipRegisterHelper.GetMY9758ACroupsBytes(card));

            // Group 6's Blue starts with high byte 6, and group 8 is appended; clearing that byte
            // makes group 2 appended in its place.
            card.ConstData.ChipRegisterGroups[6].Blue = 0x0033;
            Assert.Equal(Build.Concat(groupsTwoToFive, Build.Bytes(2)), ChipRegisterHelper.GetMY9758ACroupsBytes(card));
        }

        [Fact]
        public void MBI5864GroupsSwapTheFirstTwo()
        {
            // Group 1's bytes come before group 0's, and group 2 keeps its place.
            var bytes = ChipRegisterHelper.GetMBI5864CroupsBytes(Build.Card(3));

            Assert.Equal(Build.Concat(Build.Bytes(1), Build.Bytes(0), Build.Bytes(2)), bytes);
            Assert.Null(ChipRegisterHelper.GetMBI5864CroupsBytes(null));
        }
    }
}
