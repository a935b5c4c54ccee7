/*
 * Tests ImageEngineHelper, which builds image-engine data for a card's selected mode and a scene.
 * GetImageEnginePackage picks the coefficient set that matches the scene. From it, it makes one
 * packet for each non-empty gray-coefficient array plus a colour-gamut packet, typed as
 * PackageRequest or Block by the type argument. GetColorGamutPackageList sends a single gamut.
 * GetConfigByJson and CroppingGrayCoefficient read what ConvertImageEngineInfoToReceiverCard
 * stored on the card. The coefficient arrays start with 1, 2, 3 and 4, so each packet shows which
 * array it carries.
 */
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Model;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.Bin;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Image-engine packets of a scene, colour-gamut packets and the image-quality configuration of a card.
    /// </summary>
    public class ImageEnginePackageTests
    {
        /// <summary>
        /// A fixed 60 Hz scene matches the set made by Build.Coefficients(60).
        /// </summary>
        private static AddFrequencyModel Scene60()
        {
            return new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Fixed, FixedValue = 60 };
        }

        /// <summary>
        /// With a green LED point present, the gamut sent carries a colour temperature in its last
        /// two bytes.
        /// </summary>
        private static PreciseGrayscaleCoef CoefficientsWithGreenLed()
        {
            var coef = Build.Coefficients(60);
            coef.LEDColorGamnut = new ColorGamut
            {
                ColorItemList = new List<ColorItem> { new ColorItem { ColLedType = LedType.Green, LedCx = 0.3127, LedCy = 0.3290 } }
            };
            return coef;
        }

        /// <summary>
        /// The expected temperature is the second item GetTemperatureFromXY gives for the same x
        /// and y, cut to an int.
        /// </summary>
        private static int Temperature()
        {
            return (int)ColorManagerCoefConvert.GetTemperatureFromXY(0.3127, 0.3290).Item2;
        }

        [Fact]
        public void PackageRequestsCarryTheCoefficientsThenTheGamutWithItsTemperature()
        {
            // Tags 76, 77 and 78 carry the R, G and B coefficients and tag 160 carries Magnitude,
            // all at offset 0 except Magnitude at 474. The gamut goes to tag 55 at offset 768. The
            // 256-byte stored gamut is sent as 100 bytes: bytes 0 and 1 are both 0x05 (the stored
            // data sets only byte 0), 0x80 stays at 0x11, and the temperature sits little-endian
            // in bytes 98 and 99.
            var packages = ImageEngineHelper.GetImageEnginePackage<PackageRequest>(Build.ImageEngineCard(CoefficientsWithGreenLed()), Scene60());

            Assert.Equal(new uint[] { 76, 77, 78, 160, 55 }, packages.Select(p => p.TagAddr));
            Assert.Equal(new[] { 0, 0, 0, 474, 768 }, packages.Select(p => p.Offset));
            Assert.Equal(new[] { 50, 50, 50, 50, 1000 }, packages.Select(p => p.SleepTime));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, packages.Take(4).Select(p => p.DataFour[0]));
            var gamut = packages[4].DataFour;
            Assert.Equal(100, gamut.Length);
            Assert.Equal(new byte[] { 0x05, 0x05, 0x80 }, new[] { gamut[0], gamut[1], gamut[0x11] });
            Assert.Equal(Temperature(), gamut[98] | gamut[99] << 8);
        }

        [Fact]
        public void BlocksSkipEmptyCoefficientsAndEndWithTheGamutTrigger()
        {
            var coef = CoefficientsWithGreenLed();
            // Because Magnitude is empty it gets no block. So the blocks are R, G and B at
            // 0x21000000, 0x22000000 and 0x23000000, then the gamut at 0x12000000, then a closing
            // block to 0x01000011 holding the single byte 0x0D with sleep 500.
            coef.Magnitude = new byte[0];

            var blocks = ImageEngineHelper.GetImageEnginePackage<Block>(Build.ImageEngineCard(coef), Scene60());

            Assert.Equal(new uint[] { 0x21000000, 0x22000000, 0x23000000, 0x12000000, 0x01000011 }, blocks.Select(b => b.Address));
            Assert.Equal(Temperature(), blocks[3].Data[98] | blocks[3].Data[99] << 8);
            Assert.Equal(new byte[] { 0x0D }, blocks[4].Data);
            Assert.Equal(500, blocks[4].SleepTime);
        }

        [Fact]
        public void GamutOfAHundredBytesIsSentAsStoredAndShorterGamutGivesNoPackages()
        {
            var coef = Build.Coefficients(60);
            // A gamut of exactly 100 bytes is sent as the stored array itself, and its byte 98 is
            // left at 0. With 99 bytes the whole call returns null, not just the gamut packet.
            // With IsHaveColorGamut false, the four coefficient packets remain.
            coef.ColorManageData = coef.ColorManageData.Take(100).ToArray();
            var packages = ImageEngineHelper.GetImageEnginePackage<PackageRequest>(Build.ImageEngineCard(coef), Scene60());
            Assert.Same(coef.ColorManageData, packages[4].DataFour);
            Assert.Equal(0, coef.ColorManageData[98]);

            coef.ColorManageData = coef.ColorManageData.Take(99).ToArray();
            Assert.Null(ImageEngineHelper.GetImageEnginePackage<PackageRequest>(Build.ImageEngineCard(coef), Scene60()));

            coef.IsHaveColorGamut = false;
            Assert.Equal(4, ImageEngineHelper.GetImageEnginePackage<PackageRequest>(Build.ImageEngineCard(coef), Scene60()).Count);
        }

        [Fact]
        public void NoPackagesWithoutCoefficientsOrAMatchingSet()
        {
            // The result is null in three cases. A card without calibration info gives null. So
            // does a scene of 50 Hz that matches no set. So does a card whose selected mode is no
            // longer the "Normal" in the calibration list.
            var card = Build.ImageEngineCard(Build.Coefficients(60));

            Assert.Null(ImageEngineHelper.GetImageEnginePackage<PackageRequest>(new ReceiverCard(), Scene60()));
            Assert.Null(ImageEngineHelper.GetImageEnginePackage<PackageRequest>(card, new AddFrequencyModel { FixedValue = 50 }));
            card.Modes[0] = "Other";
            Assert.Null(ImageEngineHelper.GetImageEnginePackage<PackageRequest>(card, Scene60()));
        }

        [Fact]
        public void ColourGamutPackagesSendTheFirstGamutOrTheDefault()
        {
            var withoutGamut = Build.Coefficients(50);
            withoutGamut.IsHaveColorGamut = false;
            var withGamut = Build.Coefficients(60);

            // With null input a default gamut of 256 bytes starting 0xFF 0x05 0xFF is sent. It
            // goes to tag 55 at offset 768, with timeout 2000 and after-timeout 100.
            var defaults = ImageEngineHelper.GetColorGamutPackageList<PackageRequest>(null).Single();
            Assert.Equal(256, defaults.DataFour.Length);
            Assert.Equal(new byte[] { 0xFF, 0x05, 0xFF }, defaults.DataFour.Take(3));
            Assert.Equal(new[] { 55, 768, 2000, 100 }, new[] { (int)defaults.TagAddr, defaults.Offset, defaults.Timeout, defaults.AfterTimeout });

            // The first set has no gamut, so the second set's stored data is sent, followed by the
            // closing block at 0x01000011. A string element type gives an empty list.
            var blocks = ImageEngineHelper.GetColorGamutPackageList<Block>(new List<PreciseGrayscaleCoef> { withoutGamut, withGamut });
            Assert.Same(withGamut.ColorManageData, blocks[0].Data);
            Assert.Equal(new byte[] { 0x05, 0x05 }, blocks[0].Data.Take(2));
            Assert.Equal(new uint[] { 0x12000000, 0x01000011 }, blocks.Select(b => b.Address));
            Assert.Equal(new[] { 2000, 100 }, new[] { blocks[1].Timeout, blocks[1].AfterTimeout });

            Assert.Empty(ImageEngineHelper.GetColorGamutPackageList<string>(null));
        }

        [Fact]
        public void ConfigIsReadFromJsonOrTakenAsItIs()
        {
            var card = Build.ImageEngineCard(Build.Coefficients(60));
            // Converting stores the record on the card as JSON. GetConfigByJson parses it back
            // into a key for mode "Normal" at 60 Hz and a value holding the green coefficients 2,
            // 2.
            ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(ImageEngineReadBackTests.ReadParam(), card);

            var fromJson = ImageEngineHelper.GetConfigByJson(card).Single();
            Assert.Equal("Normal", fromJson.Key.ModeName);
            Assert.Equal(60f, fromJson.Key.CollectHz);
            Assert.Equal(new byte[] { 2, 2 }, fromJson.Value.FineGrayInfo.GGrayCoeffs);

            // When ChipListImageQuality already holds objects rather than JSON text, the same
            // objects come back unchanged.
            card.ChipListImageQuality = new Dictionary<object, object> { { fromJson.Key, fromJson.Value } };
            var live = ImageEngineHelper.GetConfigByJson(card).Single();
            Assert.Same(fromJson.Key, live.Key);
            Assert.Same(fromJson.Value, live.Value);
        }

        [Fact]
        public void GrayCoefficientsAreCroppedForTheSceneOfTheSelectedMode()
        {
            var card = Build.ImageEngineCard(Build.Coefficients(60));
            card.ConstData.CapabilityParam.GrayDepth = 16;
            card.ConstData.CapabilityParam.MaxGamma = 65535;
            ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(ImageEngineReadBackTests.ReadParam(), card);

            var range = new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Range, RangeValueMin = 50, RangeValueMax = 60 };
            // A 50–60 Hz range scene still finds the stored 60 Hz set, with R, G, B and Magnitude
            // in Item1 to Item4. A 50 Hz scene finds nothing and leaves Item1 null.
            var cropped = ImageEngineHelper.CroppingGrayCoefficient(card, range);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { cropped.Item1[0], cropped.Item2[0], cropped.Item3[0], cropped.Item4[0] });

            Assert.Null(ImageEngineHelper.CroppingGrayCoefficient(card, new AddFrequencyModel { FixedValue = 50 }).Item1);
        }

        [Fact]
        public void FixedSixtyHertzHeaderFindsItsCoefficientsWhenCroppedAndWhenSent()
        {
            // Both divisors are 2,083,333 (0x1FCA05): 125 MHz / 2,083,333 is 60.0000114 Hz.
            var head = new byte[32];
            // The header's fixed value comes out as exactly 60f. The set built by
            // ConvertImageEngineData from this scene must therefore be found both by cropping and
            // by packet building.
            head[0] = 3; head[1] = 1;
            head[2] = head[5] = 0x05; head[3] = head[6] = 0xCA; head[4] = head[7] = 0x1F;
            Assert.True(ReadScanBoardParamHelper.VertifyAutoFre3Head(head, out AddFrequencyModel scene));
            Assert.Equal(60f, scene.FixedValue);

            var data = Build.Coefficients(60);
            var coef = ReadScanBoardParamHelper.ConvertImageEngineData(scene, data.RGrayCoefData, data.GGrayCoefData, data.BGrayCoefData, data.Magnitude, data.ColorManageData);
            var card = Build.ImageEngineCard(coef);
            card.ConstData.CapabilityParam.GrayDepth = 16;
            card.ConstData.CapabilityParam.MaxGamma = 65535;
            ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(ImageEngineReadBackTests.ReadParam(), card);

            Assert.NotNull(ImageEngineHelper.CroppingGrayCoefficient(card, scene).Item1);
            Assert.NotNull(ImageEngineHelper.GetImageEnginePackage<PackageRequest>(card, scene));
        }

        [Fact]
        public void EachRangeSceneIsSentItsOwnCoefficients()
        {
            // The two range sets share the bound 125: low covers 60–125 and high covers 125–240. A
            // 125–240 scene must get the high set's red array 7, 7 itself, not the low set's.
            var low = Build.Coefficients(0);
            var high = Build.Coefficients(0);
            low.FrequencyType = high.FrequencyType = FrequencyTypeEnum.Range;
            low.RangeValueMin = 60; low.RangeValueMax = high.RangeValueMin = 125; high.RangeValueMax = 240;
            high.RGrayCoefData = new byte[] { 7, 7 };
            var scene = new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Range, RangeValueMin = 125, RangeValueMax = 240 };

            var packages = ImageEngineHelper.GetImageEnginePackage<PackageRequest>(Build.ImageEngineCard(low, high), scene);

            Assert.Same(high.RGrayCoefData, packages[0].DataFour);
        }
    }
}
