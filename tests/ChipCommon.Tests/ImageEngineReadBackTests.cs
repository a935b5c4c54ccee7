/*
 * Tests ReadScanBoardParamHelper, which turns image-engine data read from a card into model
 * objects. ConvertImageEngineData makes a coefficient set for a scene, and
 * GetColorGamutFromCoefficient reads an original and a target gamut.
 * ConvertImageEngineInfoToReceiverCard stores an image-quality record as JSON in
 * ChipListImageQuality, ConvertModelCommonParamsToReceiverCard fills ModelCommonParams for each
 * mode, and ParseFre3OneFrequencyData cuts a frequency block into sections.
 * ImageEnginePackageTests also uses ReadParam for cards that must already hold these records.
 */
using ChipCommon.Helper;
using ChipCommon.Model;
using Common.ImageQuality.CommonData;
using Common.Params;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Nova.DMLayer.Object.Cabinet.CabinetConvertHelper;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Image-engine data read back from a card, turned into coefficient sets and image-quality records.
    /// </summary>
    public class ImageEngineReadBackTests
    {
        /// <summary>
        /// Read-back blocks with every image-quality flag set: 22 bit (0x15 at 412), gray scale, bit depth 14,
        /// start gray levels 1, 2 and 3, colour-temperature speed-up.
        /// </summary>
        public static RecviverCardReadParam ReadParam()
        {
            // Each array is just long enough to reach the highest index set below. The start
            // gray-level values come from the 203-byte block: when it is emptied,
            // IsCheckStartGrayLevel turns false. PWMLUT 9 comes out unchanged in LowGrayMGInfo.
            var read = new RecviverCardReadParam
            {
                Address200Data = new byte[473],
                Address200Offset400Data = new byte[203],
                SoftWareSpaceData = new byte[388],
                PWMLUT = new byte[] { 9 }
            };
            read.Address200Data[412] = 0x15;
            read.Address200Data[370] = 0x03;
            read.Address200Data[472] = 14;
            read.Address200Offset400Data[200] = 0x55;
            read.Address200Offset400Data[201] = 0x21;
            read.Address200Offset400Data[202] = 3;
            read.SoftWareSpaceData[387] = 0x05;
            return read;
        }

        [Fact]
        public void ImageEngineDataBecomesACoefficientSetOfTheScene()
        {
            var scene = new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Range, RangeValueMin = 50, RangeValueMax = 120 };
            var red = new byte[] { 1 };

            var coef = ReadScanBoardParamHelper.ConvertImageEngineData(scene, red, new byte[] { 2 }, new byte[] { 3 }, new byte[] { 4 }, new byte[] { 0x05, 0x00 });
            // Changing red after the call leaves RGrayCoefData[0] at 1, so the set does not share
            // the caller's array.
            red[0] = 9;

            Assert.Equal(new[] { 50f, 120f }, new[] { coef.RangeValueMin, coef.RangeValueMax });
            Assert.Equal(FrequencyTypeEnum.Range, coef.FrequencyType);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { coef.RGrayCoefData[0], coef.GGrayCoefData[0], coef.BGrayCoefData[0], coef.Magnitude[0] });
            // A two-byte gamut starting 0x05 sets IsHaveColorGamut, while IsHavePreciseGray stays
            // false. A one-byte gamut gives null, and so does a null gray array.
            Assert.True(coef.IsHaveColorGamut);
            Assert.False(coef.IsHavePreciseGray);
            Assert.Null(ReadScanBoardParamHelper.ConvertImageEngineData(scene, red, red, red, red, new byte[] { 0x05 }));
            Assert.Null(ReadScanBoardParamHelper.ConvertImageEngineData(scene, red, red, null, red, red));
        }

        [Fact]
        public void ColourGamutIsReadFromCoefficientData()
        {
            var data = Build.Coefficients(60).ColorManageData;
            // The target red x is read 0x30 bytes after the original one, at 0x41 instead of 0x11,
            // so the same 0x40 byte gives 0.25. The white point is not set and reads 0.
            data[0x41] = 0x40;

            Assert.True(ReadScanBoardParamHelper.GetColorGamutFromCoefficient(data, out ColorGamut original, out ColorGamut target));
            Assert.Equal(new[] { 0.5, 0.25, 100.5 }, new[] { original.RedPoint.X, original.RedPoint.Y, original.RedPoint.Lum });
            Assert.Equal(0.25, target.RedPoint.X);
            Assert.Equal(0.0, original.WhitePoint.X);

            // Changing the first byte from 0x05 to 0x04 is refused, and 255 bytes is too short.
            // Even on failure the out gamuts are objects rather than null.
            data[0] = 0x04;
            Assert.False(ReadScanBoardParamHelper.GetColorGamutFromCoefficient(data, out original, out target));
            Assert.False(ReadScanBoardParamHelper.GetColorGamutFromCoefficient(new byte[255], out original, out target));
            Assert.NotNull(original.GreenPoint);
        }

        [Fact]
        public void ImageEngineInfoGoesToTheCardAsJson()
        {
            var card = Build.ImageEngineCard(Build.Coefficients(60));
            card.NcpSpace.MaxBrightness = 800;
            // IsSupport18Bit lives on a process-wide singleton, so the finally block resets it.
            // Otherwise other tests would see it set, and the next test relies on its being false.
            ConstFunctionList.Instance.IsSupport18Bit = true;
            try
            {
                Assert.True(ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(ReadParam(), card));
            }
            finally
            {
                ConstFunctionList.Instance.IsSupport18Bit = false;
            }

            var entry = Assert.Single(card.ChipListImageQuality);
            // Both key and value are stored as JSON strings. Bit depth 14 comes from byte 472. The
            // start levels 1, 2 and 3 come from the 203-byte block.
            var key = JsonConvert.DeserializeObject<CollectModelParent>((string)entry.Key);
            var info = JsonConvert.DeserializeObject<ImageEngineCollectInfo>((string)entry.Value);
            Assert.Equal(60f, key.CollectHz);
            Assert.True(key.isComplete);
            Assert.Equal("Normal", key.ModeName);
            Assert.Equal(new byte[] { 1, 1 }, info.FineGrayInfo.RGrayCoeffs);
            Assert.Equal(0.5, info.ColorGamutInfo.LEDColorGamnut.RedPoint.X);
            Assert.Equal(800, info.LEDBrightInfo.MaxBrightness);
            Assert.Equal(new byte[] { 9 }, info.LowGrayMGInfo.PWMLUT);
            var config = info.ImageQualityConfig;
            Assert.Equal(new[] { 60, 1, 14, 1, 2, 3 }, new[] { config.CollectHz, config.SelectBitWide, config.SelectBitDepth, config.SelectGrayLevelR, config.SelectGrayLevelG, config.SelectGrayLevelB });
            Assert.All(new[] { config.IsO22bit, config.IsOGrayscale, config.IsOMagicGray, config.Is18Bit, config.IsCheckStartGrayLevel, config.IsColorTemperatureSpeedUp }, Assert.True);
        }

        [Fact]
        public void ImageEngineInfoWithoutGamutIsIncompleteAndACardWithoutCoefficientsIsRefused()
        {
            var coef = Build.Coefficients(60);
            // A 2-byte gamut and no precise gray still give a record, but it is marked incomplete
            // and has no ColorGamutInfo. A plain ReceiverCard without calibration coefficients is
            // refused.
            coef.ColorManageData = new byte[2];
            coef.IsHavePreciseGray = false;
            var card = Build.ImageEngineCard(coef);
            var read = ReadParam();
            read.Address200Offset400Data = new byte[0];

            Assert.True(ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(read, card));
            var entry = Assert.Single(card.ChipListImageQuality);
            var info = JsonConvert.DeserializeObject<ImageEngineCollectInfo>((string)entry.Value);
            Assert.False(JsonConvert.DeserializeObject<CollectModelParent>((string)entry.Key).isComplete);
            Assert.Null(info.ColorGamutInfo);
            Assert.False(info.ImageQualityConfig.IsCheckStartGrayLevel);
            Assert.False(info.ImageQualityConfig.Is18Bit);

            Assert.False(ReadScanBoardParamHelper.ConvertImageEngineInfoToReceiverCard(read, new ReceiverCard()));
        }

        [Fact]
        public void ModelCommonParamsAreMadeForEveryModeOrReused()
        {
            var card = new ReceiverCard { Modes = new List<string> { "A", "B" } };
            var read = new RecviverCardReadParam { Address200Offset400Data = new byte[197], SoftWareSpaceData = new byte[467] };
            // 0x55 at byte 195 sets IsCheckAirspace. Bytes 465 and 466 of the software space
            // become GrayCoefficient 7 and GrayNumber 9.
            read.Address200Offset400Data[195] = 0x55;
            read.SoftWareSpaceData[465] = 7;
            read.SoftWareSpaceData[466] = 9;

            Assert.True(ReadScanBoardParamHelper.ConvertModelCommonParamsToReceiverCard(read, card));
            // ModelCommonParams is a List<object> of (mode name, param) tuples in the order of
            // Modes.
            var first = ((List<object>)card.ModelCommonParams).Cast<Tuple<string, ModelCommonParam>>().ToList();
            Assert.Equal(new[] { "A", "B" }, first.Select(t => t.Item1));
            Assert.True(first[1].Item2.IsCheckAirspace);
            Assert.False(first[1].Item2.PhaseJitter);
            Assert.Equal(new byte[] { 7, 9 }, new[] { first[1].Item2.GrayCoefficient, first[1].Item2.GrayNumber });

            // While the number of modes stays the same, an empty read keeps the existing param
            // objects. Adding mode C makes a fresh list of three built from the empty read, so B
            // no longer checks airspace.
            ReadScanBoardParamHelper.ConvertModelCommonParamsToReceiverCard(new RecviverCardReadParam(), card);
            Assert.Same(first[0].Item2, ((List<object>)card.ModelCommonParams).Cast<Tuple<string, ModelCommonParam>>().First().Item2);

            card.Modes.Add("C");
            ReadScanBoardParamHelper.ConvertModelCommonParamsToReceiverCard(new RecviverCardReadParam(), card);
            var fresh = ((List<object>)card.ModelCommonParams).Cast<Tuple<string, ModelCommonParam>>().ToList();
            Assert.Equal(3, fresh.Count);
            Assert.False(fresh[1].Item2.IsCheckAirspace);
        }

        [Fact]
        public void OneFrequencyDataIsCutIntoItsSections()
        {
            // The values i % 251 repeat with period 251, which divides none of the section
            // offsets, so each section's expected bytes differ from the others'. Sections start at
            // 0, 32, 1024, 2048, 4096, 6144 and 8192. The block must be 65536 bytes long: 65535
            // gives null.
            var data = Enumerable.Range(0, 65536).Select(i => (byte)(i % 251)).ToArray();

            var sections = ReadScanBoardParamHelper.ParseFre3OneFrequencyData(data);

            Assert.Equal(data.Take(32), sections.Item1);
            Assert.Equal(data.Skip(32).Take(992), sections.Item2);
            Assert.Equal(data.Skip(1024).Take(1024), sections.Item3);
            Assert.Equal(data.Skip(2048).Take(2048), sections.Item4);
            Assert.Equal(data.Skip(4096).Take(2048), sections.Item5);
            Assert.Equal(data.Skip(6144).Take(2048), sections.Item6);
            Assert.Equal(data.Skip(8192).Take(16), sections.Item7);
            Assert.Null(ReadScanBoardParamHelper.ParseFre3OneFrequencyData(new byte[65535]));
        }
    }
}
