/*
 * Tests the header checks of ReadScanBoardParamHelper on three layouts read from a card. The
 * 32-byte third version holds a version byte, a type byte and two 24-bit divisors of the clock.
 * The 16-byte second version holds a frequency and a 0x55 0xAA marker, and the 8-byte variant
 * needs only its marker. Each check comes in a bool-only form and in a form that also gives the
 * AddFrequencyModel scene. Then ShowText rounding is tested.
 */
using ChipCommon.Helper;
using ChipCommon.Model;
using Nova.DMLayer.Object;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Frequency headers read back from a card, and the scenes they give.
    /// </summary>
    public class FrequencyHeaderTests
    {
        /// <summary>
        /// A 32-byte third-version header: divisors of the 125 MHz clock 2,500,000 (50 Hz) and 1,000,000 (125 Hz).
        /// </summary>
        private static byte[] Fre3Head(byte type)
        {
            // Each divisor is stored little-endian. Bytes 2–4 hold 0x2625A0 = 2,500,000, and
            // 125,000,000 / 2,500,000 gives 50 Hz. Bytes 5–7 hold 0x0F4240 = 1,000,000, giving 125
            // Hz. All other bytes are zero.
            var head = new byte[32];
            head[0] = 3;
            head[1] = type;
            head[2] = 0xA0; head[3] = 0x25; head[4] = 0x26;
            head[5] = 0x40; head[6] = 0x42; head[7] = 0x0F;
            return head;
        }

        [Fact]
        public void ThirdVersionHeaderGivesAFixedOrARangeScene()
        {
            // Type 1 gives a fixed scene at the upper frequency, 125 Hz, that still keeps 50 and
            // 125 as its range. Type 2 gives a range scene with FixedValue 0, shown as "min-max
            // Hz".
            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre3Head(Fre3Head(1), out AddFrequencyModel fixedScene));
            Assert.Equal(FrequencyTypeEnum.Fixed, fixedScene.FrequencyType);
            Assert.Equal(new[] { 125f, 50f, 125f }, new[] { fixedScene.FixedValue, fixedScene.RangeValueMin, fixedScene.RangeValueMax });
            Assert.Equal("125.00 Hz", fixedScene.ShowText);

            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre3Head(Fre3Head(2), out AddFrequencyModel rangeScene));
            Assert.Equal(FrequencyTypeEnum.Range, rangeScene.FrequencyType);
            Assert.Equal(0f, rangeScene.FixedValue);
            Assert.Equal("50.00-125.00 Hz", rangeScene.ShowText);
        }

        [Theory]
        [InlineData(0, 4)]
        [InlineData(1, 4)]
        [InlineData(2, 0)]
        [InlineData(5, 0)]
        [InlineData(4, 0x01)]
        public void ThirdVersionHeaderIsRejected(int index, int value)
        {
            // A wrong version, type, a zero divisor or a lower bound above the upper one.
            var head = Fre3Head(3);
            // In the byte-4 row the first divisor becomes 0x0125A0 = 75,168, so the lower bound is
            // about 125,000,000 / 75,168 ≈ 1663 Hz, above the 125 Hz of the upper bound.
            head[index] = (byte)value;
            // For a divisor row, 0 goes into all three of its bytes, so the whole divisor is zero
            // and not just its low byte.
            if (index == 2 || index == 5)
            {
                head[index + 1] = 0;
                head[index + 2] = 0;
            }

            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre3Head(head));
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre3Head(head, out AddFrequencyModel scene));
            // Even when the header is rejected, the out scene is an object rather than null. A
            // header one byte short of 32 is refused as well.
            Assert.NotNull(scene);
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre3Head(new byte[31]));
        }

        [Fact]
        public void SecondVersionHeaderGivesOneFixedFrequency()
        {
            // Byte 0 gives the whole hertz (60) and byte 1 the fraction (25), so the scene is
            // 60.25 Hz: the fixed value and both range bounds. Bytes 2 and 3 hold the marker.
            var head = new byte[16];
            head[0] = 60; head[1] = 25; head[2] = 0x55; head[3] = 0xAA;

            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre2Head(head, out AddFrequencyModel scene));
            Assert.Equal(FrequencyTypeEnum.Fixed, scene.FrequencyType);
            Assert.Equal(new[] { 60.25f, 60.25f, 60.25f }, new[] { scene.FixedValue, scene.RangeValueMin, scene.RangeValueMax });
            Assert.Equal("60.25 Hz", scene.ShowText);
            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre2Head(head));
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(4, 2)]
        [InlineData(2, 0x56)]
        public void SecondVersionHeaderIsRejected(int index, int value)
        {
            // No frequency, one above 360 Hz, or no marker.
            var head = new byte[16];
            // Byte 1 stays 0, so the base header is 60.00 Hz. A 15-byte header is refused in every
            // row.
            head[0] = 60; head[2] = 0x55; head[3] = 0xAA;
            head[index] = (byte)value;

            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre2Head(head));
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre2Head(head, out AddFrequencyModel scene));
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre2Head(new byte[15]));
        }

        [Fact]
        public void SecondVersionOneHeaderNeedsItsMarker()
        {
            // In the 8-byte variant the marker sits at bytes 3 and 4 rather than 2 and 3, and the
            // other bytes can all be zero.
            var head = new byte[8];
            head[3] = 0x55; head[4] = 0xAA;

            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre2_1Head(head));
            head[4] = 0;
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre2_1Head(head));
            Assert.False(ReadScanBoardParamHelper.VertifyAutoFre2_1Head(new byte[7]));
        }

        [Fact]
        public void SceneTextRoundsToTwoPlaces()
        {
            // 49.996 becomes "50.00", so the text rounds to two places rather than cutting.
            // ToString gives the same text.
            var scene = new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Fixed, FixedValue = 49.996f };

            Assert.Equal("50.00 Hz", scene.ShowText);
            Assert.Equal("50.00 Hz", scene.ToString());
        }
    }
}
