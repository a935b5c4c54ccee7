/*
 * Writes two serialized gray-table files into the CommonData folder under the workspace base
 * directory. It then checks that OEFileCreator picks a table by chip type, gray depth and part
 * count, and derives OE widths, depths, weights and byte arrays from it. When no table matches,
 * the lookups fall back to fixed defaults. xUnit makes a new instance for each test, so the
 * constructor rewrites both table files before every test. Only the two look-file tests write the
 * gray-level data file, through WriteGrayLevels, and the subfield, description-item and weight
 * tests at the end read no files.
 */
using ChipCommon.Helper;
using GrayScaleInfo;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CapabilityParam;
using Nova.GrayLevelFileInfo;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// OE parameters and OE bytes from the stored gray tables, and the subfield arithmetic beside them.
    /// The tables are the host's files: the tests write small ones where the library reads them.
    /// </summary>
    public class OEFileTests
    {
        /// <summary>
        /// 16 bits, 32 parts. The first width, 96, is no power of two, so the high part holds the widths that
        /// are none (96, 48, 96, 24, 12) and the low part the powers of two (64, 32, 16).
        /// </summary>
        private static readonly int[,] Table16237DS = { { 96, 3 }, { 48, 2 }, { 96, 3 }, { 64, 2 }, { 24, 0 }, { 32, 0 }, { 12, 3 }, { 16, 2 } };

        /// <summary>
        /// The chip type chooses the file. SM16237 reads GrayTable16237DS.bin, which holds a 16-bit
        /// and a 14-bit table at 32 parts. MY9868A reads GrayTable9868A.bin, which holds one 14-bit
        /// table at 16 parts, as MY9868AReadsItsOwnTable shows.
        /// </summary>
        public OEFileTests()
        {
            Write("GrayTable16237DS.bin", new List<GrayScaleInfoBase> { Table(16, 32, Table16237DS), Table(14, 32, new[,] { { 128, 3 }, { 96, 2 }, { 64, 2 }, { 32, 1 } }) });
            Write("GrayTable9868A.bin", new List<GrayScaleInfoBase> { Table(14, 16, new[,] { { 40, 1 }, { 20, 0 } }) });
        }

        /// <summary>
        /// Each row of entries is an OE width followed by its gray bit, and rows are added to
        /// GrayBitInfoList in their given order.
        /// </summary>
        private static GrayScaleInfoBase Table(int grayBit, int parts, int[,] entries)
        {
            var table = new GrayScaleInfoBase { SeleteGrayBit = grayBit, PartNumPerRef = parts };
            for (int i = 0; i < entries.GetLength(0); i++)
            {
                table.GrayBitInfoList.Add(new GrayBitInfo { OeWidthValue = entries[i, 0], GrayBit = entries[i, 1] });
            }
            return table;
        }

        /// <summary>
        /// File.Create truncates an existing file, so each call replaces whatever an earlier test
        /// left there; CreateDirectory does nothing when the folder already exists.
        /// </summary>
        private static void Write(string name, object content)
        {
            string folder = Path.Combine(Workspace.BaseDirectory, "CommonData");
            Directory.CreateDirectory(folder);
            using (var stream = File.Create(Path.Combine(folder, name)))
            {
                new BinaryFormatter().Serialize(stream, content);
            }
        }

        [Fact]
        public void OEParametersComeFromTheTableOfTheDepthAndParts()
        {
            var chip = ModuleChipType.Chip_SM16237;

            // The sum is the high part's widest width, 96, plus the low part's, 64, plus 2; the
            // next two asserts read the same two maxima.
            Assert.Equal(96 + 64 + 2, OEFileCreator.GetTcdfSum(16, 32, chip));
            Assert.Equal(96, OEFileCreator.GetTcdfMax1(16, 32, chip));
            Assert.Equal(64, OEFileCreator.GetTcdfMax2(16, 32, chip));
            // Each expected depth is both the gray bit of the first entry in its part, {96, 3} and
            // {64, 2}, and the largest gray bit in that part.
            Assert.Equal(3, OEFileCreator.GetGrayDepth1(16, 32, chip));
            Assert.Equal(2, OEFileCreator.GetGrayDepth2(16, 32, chip));
            // The minimums are the narrowest width in each part: 12 among 96, 48, 96, 24 and 12,
            // and 16 among 64, 32 and 16.
            Assert.Equal(12, OEFileCreator.GetMinOEFromHighPartZone(16, 32, chip));
            Assert.Equal(16, OEFileCreator.GetMinOEFromLowPartZone(16, 32, chip));
            Assert.Equal(1, OEFileCreator.GetPartNumOfHighPartZone(16, 32, chip));
            Assert.Equal(1, OEFileCreator.GetPartNumOfLowPartZone(16, 32, chip));
            Assert.Equal(1, OEFileCreator.GetPartNumOfZoneA(16, 32, chip));
            Assert.Equal(1, OEFileCreator.GetPartNumOfZoneB(16, 32, chip));
            // The expected weights equal the halvings from a part's widest to its narrowest width:
            // 96, 48, 24, 12 takes three steps and 64, 32, 16 takes two, as with the zone-weight
            // helpers tested at the end.
            Assert.Equal(3, OEFileCreator.GetMaxWeightOfHighPartFromAZone(16, 32, chip));
            Assert.Equal(2, OEFileCreator.GetMaxWeightOfHighPartFromBZone(16, 32, chip));
            // The widest power of two, 128, is the first entry: 32 is two halvings below it.
            Assert.Equal(2, OEFileCreator.GetMaxWeightOfHighPartFromBZone(14, 32, chip));
            Assert.Equal(16, OEFileCreator.GetMinOEFromBZone(16, 32, chip));
            Assert.Equal(12, OEFileCreator.GetMinOEFromAZone(16, 32, chip));
        }

        [Fact]
        public void MY9868AReadsItsOwnTable()
        {
            // MY9868A finds its 14-bit, 16-part table with widths 40 and 20 in its own file.
            Assert.Equal(40 + 20 + 2, OEFileCreator.GetTcdfSum(14, 16, ModuleChipType.Chip_MY9868A));
            // SM16237 has no 14-bit, 16-part table, and MY9868A has no 16-bit, 32-part one, so
            // both calls fall back to the default sum of 1.
            Assert.Equal(1, OEFileCreator.GetTcdfSum(14, 16, ModuleChipType.Chip_SM16237));
            Assert.Equal(1, OEFileCreator.GetTcdfSum(16, 32, ModuleChipType.Chip_MY9868A));
            // GetGrayInfo returns the chip's whole deserialized list: one table holding two
            // entries.
            Assert.Equal(2, OEFileCreator.GetGrayInfo(ModuleChipType.Chip_MY9868A).Single().GrayBitInfoList.Count);
        }

        [Fact]
        public void NoMatchingTableGivesTheDefaults()
        {
            var chip = ModuleChipType.Chip_SM16237;

            // Every lookup misses, either on depth 15, which no SM16237 table has, or on 16 parts,
            // where both tables have 32. The sum defaults to 1 and every other value to 0.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, new[]
            {
                OEFileCreator.GetTcdfSum(15, 32, chip), OEFileCreator.GetTcdfMax1(15, 32, chip), OEFileCreator.GetTcdfMax2(15, 32, chip),
                OEFileCreator.GetGrayDepth1(16, 16, chip), OEFileCreator.GetGrayDepth2(16, 16, chip), OEFileCreator.GetMinOEFromHighPartZone(16, 16, chip),
                OEFileCreator.GetMinOEFromLowPartZone(16, 16, chip), OEFileCreator.GetPartNumOfZoneA(16, 16, chip),
                OEFileCreator.GetMaxWeightOfHighPartFromAZone(16, 16, chip), OEFileCreator.GetMinOEFromBZone(16, 16, chip)
            });
            // The OE data builder returns null, not an empty array, when no table matches.
            Assert.Null(OEFileCreator.Get16237DSOEData(16, 16, chip));
        }

        [Fact]
        public void SixteenTwoThirtySevenDSOEDataPairsTheEntries()
        {
            // Per pair: 15 minus each entry's distance from the top bit, the part flags (3 high, 0 low), and
            // both weights against the widest width of the entry's part.
            var expected = new byte[] { 0x3F, 0x01, 0x2F, 0x01, 0x3C, 0x00, 0x2C, 0x00, 0x0C, 0x21, 0x0C, 0x21, 0x3C, 0x32, 0x2C, 0x32 };

            // The eight table entries give the sixteen expected bytes, two per entry.
            Assert.Equal(expected, OEFileCreator.Get16237DSOEData(16, 32, ModuleChipType.Chip_SM16237));
        }

        /// <summary>
        /// Gray level 16 at 32 parts: entry 0 (A 1, B 2, C 8, D 4), entry 1 (A 3, B 4, C 2, no D), entries up
        /// to 127 with C and D 8, and entry 128 (A 5, B 6, C 4, D 2).
        /// </summary>
        private static void WriteGrayLevels()
        {
            var data = new List<GrayLevelData> { new GrayLevelData { DataA = 1, DataB = 2, DataC = 8, DataD = 4 }, new GrayLevelData { DataA = 3, DataB = 4, DataC = 2 } };
            // Range(2, 126) yields indices 2 to 127, so the following Add lands at index 128,
            // exactly 128 places after entry 0.
            data.AddRange(Enumerable.Range(2, 126).Select(i => new GrayLevelData { DataC = 8, DataD = 8 }));
            data.Add(new GrayLevelData { DataA = 5, DataB = 6, DataC = 4, DataD = 2 });
            Write("GrayLevelDataInfo.gl", new List<GrayLevelList>
            {
                new GrayLevelList { XmlFileDataValue = new XmlFileData { GrayLevel = "16", RefreshRate = 32 }, GrayLevelDataList = data }
            });
        }

        [Fact]
        public void LookFileOEFillsTheHighNibblesOfFiveHundredTwelveBytesForTheListedChips()
        {
            WriteGrayLevels();
            // oe starts null; SaveLookFileOE assigns the array through ref and reports success in
            // its return value.
            byte[] oe = null;

            Assert.True(OEFileCreator.SaveLookFileOE(ModuleChipType.Chip_SM16237, 16, 32, GrayRealizeType.Normal, ref oe));

            // SM16237 gets 512 bytes, half the 1024 that MY9868A gets in the next test.
            Assert.Equal(512, oe.Length);
            // The expected bytes pair entry k with entry k + 128, in high nibbles: A of entry 0
            // (1), A of entry 128 (5), B of entry 0 (2), B of entry 128 (6). Then entry 1's A (3)
            // and B (4) each sit beside 0, because no entry 129 exists.
            Assert.Equal(new byte[] { 0x10, 0x50, 0x20, 0x60, 0x30, 0x00, 0x40, 0x00 }, oe.Take(8));
        }

        [Fact]
        public void LookFileOEOfOtherChipsHoldsShiftsInTheLowNibbles()
        {
            WriteGrayLevels();
            byte[] oe = null;

            Assert.True(OEFileCreator.SaveLookFileOE(ModuleChipType.Chip_MY9868A, 16, 32, GrayRealizeType.Normal, ref oe));
            Assert.Equal(1024, oe.Length);
            // As for SM16237, the even bytes carry A and B of entries 0 and 1 in their high
            // nibbles (1, 2, 3, 4); the odd bytes and the low nibbles differ.
            Assert.Equal(new byte[] { 0x10, 0x01, 0x21, 0x01, 0x32, 0x2F, 0x4F, 0x2F }, oe.Take(8));
            // From byte 512 on, entry 128's A (5) and B (6) appear in the high nibbles of the
            // second and fourth bytes.
            Assert.Equal(new byte[] { 0x12, 0x51, 0x12, 0x62 }, oe.Skip(512).Take(4));

            // Custom realisation reads the table of twice the parts and swaps bytes 3 and 7 of every eight.
            Assert.True(OEFileCreator.SaveLookFileOE(ModuleChipType.Chip_MY9868A, 16, 16, GrayRealizeType.Custom, ref oe));
            // Bytes 3 and 7 now hold 0x2F and 0x01, the reverse of the Normal result, while the
            // other six bytes are unchanged.
            Assert.Equal(new byte[] { 0x10, 0x01, 0x21, 0x2F, 0x32, 0x2F, 0x4F, 0x01 }, oe.Take(8));

            // No gray-level list is stored for depth 15, so the call returns false.
            Assert.False(OEFileCreator.SaveLookFileOE(ModuleChipType.Chip_MY9868A, 15, 32, GrayRealizeType.Normal, ref oe));
        }

        /// <summary>
        /// The two HHRealize LOWGRAY_8 rows both give 80: one with UHMODE at depth 16, the other
        /// with the raw mode value 99 at depth 13.
        /// </summary>
        [Theory]
        [InlineData((int)GrayRealizeType.Normal, (int)GrayModeType.HLMODE, 16, (int)LowGrayQueryMode.LOWGRAY_8, 16 + 8 + 4 + 2 + 1 + 11 + 3)]
        [InlineData((int)GrayRealizeType.Normal, (int)GrayModeType.UHHMODE, 16, (int)LowGrayQueryMode.LOWGRAY_16, 64 + 32 + 16 + 8 + 4 + 2 + 1 + 9 + 7)]
        [InlineData((int)GrayRealizeType.HHRealize, (int)GrayModeType.UHMODE, 16, (int)LowGrayQueryMode.LOWGRAY_8, 80)]
        [InlineData((int)GrayRealizeType.HHRealize, 99, 13, (int)LowGrayQueryMode.LOWGRAY_8, 80)]
        [InlineData((int)GrayRealizeType.HHHHHMode, (int)GrayModeType.UHHMODE, 10, (int)LowGrayQueryMode.LOWGRAY_16, 128)]
        [InlineData((int)GrayRealizeType.HHHHHMode, (int)GrayModeType.HLMODE, 14, (int)LowGrayQueryMode.LOWGRAY_8, 96)]
        [InlineData((int)GrayRealizeType.HHRealize, (int)GrayModeType.HLMODE, 10, (int)LowGrayQueryMode.LOWGRAY_8, 8 + 4 + 2 + 1 + 6)]
        [InlineData((int)GrayRealizeType.Custom, (int)GrayModeType.UHMODE, 8, (int)LowGrayQueryMode.LOWGRAY_16, 8 + 4 + 2 + 1 + 4)]
        public void SubfieldsPerRefreshFollowTheRealisation(int realize, int mode, int grayScale, int query, int subFields)
        {
            Assert.Equal(subFields, OEFileCreator.GetSubFieldNumPerRef(grayScale, (GrayModeType)mode, (GrayRealizeType)realize, (LowGrayQueryMode)query));
        }

        [Fact]
        public void HighRefreshModeAndTopBitSubfieldsDependOnTheDepth()
        {
            // The cases bracket each mode: UHMODE is false at 8 and true at 11, HLMODE is false at
            // 12 and true at 16, and UHHMODE is true at 9.
            Assert.True(OEFileCreator.IsSupportHGHRMode(9, GrayModeType.UHHMODE));
            Assert.False(OEFileCreator.IsSupportHGHRMode(8, GrayModeType.UHMODE));
            Assert.True(OEFileCreator.IsSupportHGHRMode(11, GrayModeType.UHMODE));
            Assert.False(OEFileCreator.IsSupportHGHRMode(12, GrayModeType.HLMODE));
            Assert.True(OEFileCreator.IsSupportHGHRMode(16, GrayModeType.HLMODE));

            // Within each triple the count doubles from HLMODE to UHMODE to UHHMODE even though
            // the depths differ, for example 16, 32, 64. UHHMODE at depth 7 gives 0.
            Assert.Equal(new[] { 16, 32, 64, 8, 16, 32, 4, 8, 16, 0 }, new[]
            {
                OEFileCreator.GetSubFieldNumForBit15(13, GrayModeType.HLMODE), OEFileCreator.GetSubFieldNumForBit15(16, GrayModeType.UHMODE),
                OEFileCreator.GetSubFieldNumForBit15(16, GrayModeType.UHHMODE), OEFileCreator.GetSubFieldNumForBit15(10, GrayModeType.HLMODE),
                OEFileCreator.GetSubFieldNumForBit15(12, GrayModeType.UHMODE), OEFileCreator.GetSubFieldNumForBit15(12, GrayModeType.UHHMODE),
                OEFileCreator.GetSubFieldNumForBit15(8, GrayModeType.HLMODE), OEFileCreator.GetSubFieldNumForBit15(9, GrayModeType.UHMODE),
                OEFileCreator.GetSubFieldNumForBit15(9, GrayModeType.UHHMODE), OEFileCreator.GetSubFieldNumForBit15(7, GrayModeType.UHHMODE)
            });
        }

        [Fact]
        public void SubfieldsAreDividedAmongTheParts()
        {
            // 100 over 8 parts is 12 with remainder 4, and the first four parts take one extra
            // each: 4 × 13 + 4 × 12 = 100.
            OEFileCreator.DivideSubFieldNumPerRef(100, 8, out List<byte> eight);
            Assert.Equal(new byte[] { 13, 13, 13, 13, 12, 12, 12, 12 }, eight);

            // Thirty-two parts with a remainder of 16 give the extra subfield to four parts only.
            OEFileCreator.DivideSubFieldNumPerRef(112, 32, out List<byte> thirtyTwo);
            Assert.Equal(Enumerable.Repeat((byte)4, 4).Concat(Enumerable.Repeat((byte)3, 28)), thirtyTwo);
        }

        [Fact]
        public void DescriptionItemIsFoundByRealisationModeAndBitWithSubfields()
        {
            // Only the second item lists a subfield; the first has the same realisation and mode
            // but an empty BitSubFieldsInfoList.
            var items = new List<OEDiscriptionItem>
            {
                new OEDiscriptionItem { GrayRealize = GrayRealizeType.Normal, GrayMode = GrayModeType.HLMODE, GrayBitMode = 14 },
                new OEDiscriptionItem { GrayRealize = GrayRealizeType.Normal, GrayMode = GrayModeType.HLMODE, GrayBitMode = 16, BitSubFieldsInfoList = { 1 } }
            };

            Assert.True(OEFileCreator.GetSpecifyDiscriptionItem(items, new FindOEDiscriptionItemParams { GrayRealize = GrayRealizeType.Normal, GrayMode = GrayModeType.HLMODE, GrayBit = 16 }, out var found));
            // A match hands back the list's own instance, which Assert.Same checks.
            Assert.Same(items[1], found);
            // Bit 14 matches the first item's keys, but that item lists no subfields, so the
            // lookup fails.
            Assert.False(OEFileCreator.GetSpecifyDiscriptionItem(items, new FindOEDiscriptionItemParams { GrayRealize = GrayRealizeType.Normal, GrayMode = GrayModeType.HLMODE, GrayBit = 14 }, out found));
            // No item has the Custom realisation, so the call fails and sets found to null.
            Assert.False(OEFileCreator.GetSpecifyDiscriptionItem(items, new FindOEDiscriptionItemParams { GrayRealize = GrayRealizeType.Custom, GrayMode = GrayModeType.HLMODE, GrayBit = 16 }, out found));
            Assert.Null(found);
        }

        [Fact]
        public void ZoneWeightsCountHalvings()
        {
            // 96 halves twice to reach 24, and 64 halves three times to reach 8; equal widths need
            // no halving and give 0.
            Assert.Equal(2, OEFileCreator.GetWeightFromAZone(96, 24));
            Assert.Equal(1, OEFileCreator.GetWeightFromAZone(97, 49));
            Assert.Equal(0, OEFileCreator.GetWeightFromAZone(96, 96));
            Assert.Equal(7, OEFileCreator.GetWeightFromAZone(64, 50));
            Assert.Equal(3, OEFileCreator.GetWeightFromBZone(64, 8));
            Assert.Equal(0, OEFileCreator.GetWeightFromBZone(64, 64));
        }
    }
}
