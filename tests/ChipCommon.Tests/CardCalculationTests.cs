/*
 * Checks ChipCaculatorHelper's shift-unit and gray-depth results on cards built in memory,
 * ChipNameHelper's mapping of real chip names to logical ones, and frame-rate support decided from
 * a chip name alone. Each test builds its own ReceiverCard, so the tests share no state.
 */
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Instances;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Card calculations, chip names and frame-rate support by name.
    /// </summary>
    public class CardCalculationTests
    {
        /// <summary>
        /// The card's one module has 3 serial colours and 64 points in its table, so each expected
        /// count below is either 64 or 64 × 3 = 192.
        /// </summary>
        private static ReceiverCard Card(ModuleScreenDriverType driver)
        {
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos.Add(new ModuleInfo { ScreenDriverType = driver, SerialColorNum = 3, TotalPointInTable = 64 });
            return card;
        }

        [Fact]
        public void ShiftUnitsAreMultipliedBySerialColoursForFM6483Only()
        {
            // For FM6483 the count is 64 × 3 = 192. A driver value outside the enum (-1) gives the
            // plain 64. A card with no modules gives 0, and so does a null card.
            Assert.Equal(192, ChipCaculatorHelper.GetShiftUnitCount(Card(ModuleScreenDriverType.FM6483)));
            Assert.Equal(64, ChipCaculatorHelper.GetShiftUnitCount(Card((ModuleScreenDriverType)(-1))));
            Assert.Equal(0, ChipCaculatorHelper.GetShiftUnitCount(new ReceiverCard()));
            Assert.Equal(0, ChipCaculatorHelper.GetShiftUnitCount(null));
        }

        [Fact]
        public void XMChipShiftUnitsArePointsTimesSerialColours()
        {
            // The XM count is 64 points × 3 serial colours = 192 for any driver type and comes
            // back as a uint. An empty card and a null card both give 0.
            Assert.Equal(192u, ChipCaculatorHelper.GetXMChipShiftUnitCount(Card((ModuleScreenDriverType)(-1))));
            Assert.Equal(0u, ChipCaculatorHelper.GetXMChipShiftUnitCount(new ReceiverCard()));
            Assert.Equal(0u, ChipCaculatorHelper.GetXMChipShiftUnitCount(null));
        }

        /// <summary>
        /// In every row the expected depth equals the number of bits MaxGamma needs (2048 needs
        /// 12), clamped to the bounds. 65536 and 70000 need 17 bits and are capped at 16, or at 14
        /// when the maximum is 14. A minimum of 13 raises the 12 of 2048 to 13.
        /// </summary>
        [Theory]
        [InlineData(2047u, 11, 16, 11)]
        [InlineData(2048u, 11, 16, 12)]
        [InlineData(8191u, 11, 16, 13)]
        [InlineData(16383u, 11, 16, 14)]
        [InlineData(32767u, 11, 16, 15)]
        [InlineData(65536u, 11, 16, 16)]
        [InlineData(70000u, 11, 16, 16)]
        [InlineData(2048u, 13, 16, 13)]
        [InlineData(65536u, 11, 14, 14)]
        public void GrayDepthFollowsMaxGammaWithinItsBounds(uint maxGamma, int minGrayDepth, int maxGrayDepth, int grayDepth)
        {
            var card = new ReceiverCard();
            card.ConstData.CapabilityParam.MaxGamma = maxGamma;

            Assert.Equal(grayDepth, ChipCaculatorHelper.GetGrayDepth(card, (byte)minGrayDepth, (byte)maxGrayDepth));
            // The call without bounds relies on the method's defaults and must give 0 for a null
            // card.
            Assert.Equal(0, ChipCaculatorHelper.GetGrayDepth(null));
        }

        [Fact]
        public void ChipNamesMapToLogicalNamesAndSomeMapBack()
        {
            // FM6565 maps to the logical name of ICND2055. A name with no mapping, such as MY9868A
            // here or MBI5264 below, comes back unchanged.
            Assert.Equal("Chip_ICND2055", ChipNameHelper.ChipRealNameToLogicalName("Chip_FM6565"));
            Assert.Equal("Chip_MY9868A", ChipNameHelper.ChipRealNameToLogicalName("Chip_MY9868A"));
            Assert.Equal("Chip_ICN2065", ChipNameHelper.GetLogicalSameChipName("Chip_ICND2055"));
            Assert.Equal("Chip_ICND2055S", ChipNameHelper.GetLogicalSameChipName("Chip_ICND2165"));
            Assert.Equal("Chip_ICND1063", ChipNameHelper.GetLogicalSameChipName("Chip_ICND2263"));
            Assert.Equal("Chip_Zeus999A", ChipNameHelper.GetLogicalSameChipName("Chip_CFD977B"));
            Assert.Equal("Chip_Zeus666A", ChipNameHelper.GetLogicalSameChipName("Chip_CFD535A"));
            Assert.Equal("Chip_MBI5264", ChipNameHelper.GetLogicalSameChipName("Chip_MBI5264"));
        }

        [Fact]
        public void FrameRateSupportByNameExcludesTheListedChips()
        {
            // The name check is case-sensitive: "Chip_MBI5153" is refused, but the lower-case
            // "Chip_mbi5153" is reported as supported. ChipFactoryHelper also refuses TBS3268 and
            // accepts MY9868A.
            Assert.False(new GetIsSupportFrequencyByName().GetIsSupportFrequency("Chip_MBI5153"));
            Assert.True(new GetIsSupportFrequencyByName().GetIsSupportFrequency("Chip_mbi5153"));
            Assert.False(ChipFactoryHelper.GetChipIsSupportFrequency("Chip_TBS3268"));
            Assert.True(ChipFactoryHelper.GetChipIsSupportFrequency("Chip_MY9868A"));
        }
    }
}
