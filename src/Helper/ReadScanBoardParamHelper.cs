/*
 * Checks the headers of per-frequency configuration blocks read from a receiver card and turns raw
 * byte buffers into calibration, register and colour-gamut objects. The header checks with an out
 * parameter produce an AddFrequencyModel. ConvertImageEngineData joins that model with the R, G,
 * B, magnitude and colour-management arrays into a PreciseGrayscaleCoef.
 * ConvertImageEngineInfoToReceiverCard reads the PreciseGrayscaleCoef objects already attached to
 * a card, decodes each one's gamut through GetColorGamutFromCoefficient and stores the results as
 * JSON strings. The chip-specific methods write 16-bit little-endian values into existing Register
 * objects, and the only shared state is the fixed clock constant.
 */
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nova.ProductPlatform.Common.Helper;
using ChipCommon.Model;
using Common.ImageQuality.CommonData;
using Common.Params;
using Common.Public;
using Nova.GrayLevelFileInfo;
using static Nova.DMLayer.Object.Cabinet.CabinetConvertHelper;

namespace ChipCommon.Helper
{
    /// <summary>
    ///     接收卡参数转换辅助类
    /// </summary>
    public static class ReadScanBoardParamHelper
    {
        //新一代接收卡固定时钟
        private const float FixedNS = 125000000f;

        /// <summary>
        /// 校验新频段3配置区头数据
        /// </summary>
        /// <param name="headData">头数据</param>
        /// <returns>成功与否</returns>
        public static bool VertifyAutoFre3Head(byte[] headData)
        {
            // The header must be at least 32 bytes long, but only bytes 0 to 7 are checked.
            if (headData == null || headData.Length < 32)
                return false;
            // Byte 0 must be 3, and byte 1 must be 1, 2 or 3. The out-parameter overload treats 1
            // as a fixed frequency and 2 or 3 as a range.
            if (headData[0] != 3 || (headData[1] != 1 && headData[1] != 3 && headData[1] != 2))
                return false;
            //除数不能为0
            if (((headData[4] << 16) | (headData[3] << 8) | headData[2]) == 0)
                return false;
            // The upper-limit divisor is the 24-bit little-endian value in bytes 5 to 7, read the
            // same way as bytes 2 to 4. FixedNS is a float, so a zero divisor would give Infinity
            // rather than throw, and rejecting zero keeps both frequencies finite.
            if (((headData[7] << 16) | (headData[6] << 8) | headData[5]) == 0)
                return false;
            //频率下限
            //除数不为0
            var lowerfrequency = FixedNS / ((headData[4] << 16) | (headData[3] << 8) | headData[2]);
            //频率上限
            var upperfrequency = FixedNS / ((headData[7] << 16) | (headData[6] << 8) | headData[5]);
            // A larger divisor gives a lower frequency, so bytes 2 to 4 must hold the larger
            // divisor. For example, 1,000,000 gives 125000000/1000000 = 125 and 500,000 gives 250,
            // so the header passes. Swapping those values would fail here.
            if (lowerfrequency > upperfrequency)
                return false;
            return true;
        }

        /// <summary>
        /// 校验新频段3配置区头数据
        /// </summary>
        /// <param name="headData">头数据</param>
        /// <returns>成功与否</returns>
        public static bool VertifyAutoFre3Head(byte[] headData, out AddFrequencyModel addFrequencyModel)
        {
            // The model is created before any check, so the out parameter is always assigned. On a
            // false return the caller gets a default model, not null.
            addFrequencyModel = new AddFrequencyModel();
            // These checks match the single-argument overload step for step. Keep the two in step
            // so both overloads accept the same headers.
            if (headData == null || headData.Length < 32)
                return false;
            if (headData[0] != 3 || (headData[1] != 1 && headData[1] != 3 && headData[1] != 2))
                return false;
            //除数不能为0
            if (((headData[4] << 16) | (headData[3] << 8) | headData[2]) == 0)
                return false;

            if (((headData[7] << 16) | (headData[6] << 8) | headData[5]) == 0)
                return false;
            //频率下限
            //除数不为0
            var lowerfrequency = FixedNS / ((headData[4] << 16) | (headData[3] << 8) | headData[2]);
            //频率上限
            var upperfrequency = FixedNS / ((headData[7] << 16) | (headData[6] << 8) | headData[5]);
            if (lowerfrequency > upperfrequency)
                return false;
            // Formatting with "f2" and parsing back rounds each bound to two decimals. For
            // example, a divisor of 3,000,000 gives about 41.666668, which becomes "41.67" and
            // then 41.67. Both calls use the current culture, so the round trip agrees with
            // itself.
            addFrequencyModel.RangeValueMax = float.Parse(upperfrequency.ToString("f2"));
            addFrequencyModel.RangeValueMin = float.Parse(lowerfrequency.ToString("f2"));
            // Byte 1 equal to 1 means Fixed, and the values 2 and 3 already accepted above both
            // mean Range.
            addFrequencyModel.FrequencyType = headData[1] == 1 ? FrequencyTypeEnum.Fixed : FrequencyTypeEnum.Range;
            // Only a fixed header gets a FixedValue, and it takes the upper frequency rounded as
            // the bounds are. Range headers leave it at 0.
            addFrequencyModel.FixedValue = headData[1] == 1 ? addFrequencyModel.RangeValueMax : 0;
            return true;
        }


        /// <summary>
        /// 校验旧频段2.1配置区头数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static bool VertifyAutoFre2_1Head(byte[] headData)
        {
            // At least 8 bytes are required, but only the two marker bytes below are compared.
            if (headData == null || headData.Length < 8)
                return false;
            // In this layout the 0x55, 0xAA marker sits at indexes 3 and 4. The format checked by
            // VertifyAutoFre2Head has it one position earlier, at 2 and 3.
            if (headData[3] != 0x55 || headData[4] != 0xAA)
                return false;
            return true;
        }

        /// <summary>
        /// 校验旧频段2配置区头数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static bool VertifyAutoFre2Head(byte[] headData)
        {
            // This older layout needs at least 16 bytes, though only bytes 0 to 4 are read.
            if (headData == null || headData.Length < 16)
                return false;
            if (headData[2] != 0x55 || headData[3] != 0xAA)
                return false;
            // The integer part of the frequency is a 16-bit value whose low byte is at index 0 and
            // high byte at index 4, so the two bytes are not adjacent. It must lie in 1..360, so
            // bytes 0 = 60 and 4 = 0 give 60 and pass.
            if ((((headData[4] << 8) | headData[0]) <= 0) || (((headData[4] << 8) | headData[0]) > 360))
                return false;
            return true;
        }

        /// <summary>
        /// 校验旧频段2配置区头数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static bool VertifyAutoFre2Head(byte[] headData, out AddFrequencyModel addFrequencyModel)
        {
            // The out model is assigned before validation, so a failed check still hands back a
            // usable default instance.
            addFrequencyModel = new AddFrequencyModel();
            if (headData == null || headData.Length < 16)
                return false;
            if (headData[2] != 0x55 || headData[3] != 0xAA)
                return false;

            // This repeats the range rule of the single-argument overload, so both overloads
            // accept the same headers.
            if ((((headData[4] << 8) | headData[0]) <= 0) || (((headData[4] << 8) | headData[0]) > 360))
                return false;
            // Byte 1 supplies hundredths, then the sum is rounded to two decimals through "f2".
            // For example, bytes 0 = 60, 4 = 0 and 1 = 50 give 60 + 0.50 = 60.50. Byte 1 is not
            // limited to 99, so 150 adds 1.50.
            float freValue = float.Parse(((((headData[4] << 8) | headData[0]) + (headData[1] / 100.0f)).ToString("f2")));
            // A single frequency is stored in all three fields, so code that reads RangeValueMax
            // gets the same number as FixedValue.
            addFrequencyModel.FixedValue = freValue;
            addFrequencyModel.RangeValueMax = freValue;
            addFrequencyModel.RangeValueMin = freValue;

            // The older layout carries only one frequency, so it is always reported as Fixed.
            addFrequencyModel.FrequencyType = FrequencyTypeEnum.Fixed;
            return true;
        }

        /// <summary>
        /// 转换图像引掣系数类
        /// </summary>
        /// <param name="frequencyModel">频率</param>
        /// <param name="rGrayCoefData">R系数数据</param>
        /// <param name="gGrayCoefData">G系数数据</param>
        /// <param name="bGrayCoefData">B系数数据</param>
        /// <param name="magnitude">放大系数</param>
        /// /// <param name="colorManagement">色域</param>
        /// <returns>图像引掣系数类</returns>
        public static PreciseGrayscaleCoef ConvertImageEngineData(AddFrequencyModel frequencyModel,
            byte[] rGrayCoefData, byte[] gGrayCoefData, byte[] bGrayCoefData, byte[] magnitude, byte[] colorManagement)
        {
            // A null for any input gives a null result rather than an exception.
            if (frequencyModel == null || rGrayCoefData == null || gGrayCoefData == null ||
                bGrayCoefData == null || magnitude == null || colorManagement == null)
                return null;
            // The try block mainly covers the flag reads below: a colorManagement array shorter
            // than 2 bytes throws there and turns into a null return.
            try
            {
                var coef = new PreciseGrayscaleCoef();

                // The frequency description is copied in, so each coefficient set carries its own
                // frequency and range.
                coef.RangeValueMax = frequencyModel.RangeValueMax;
                coef.RangeValueMin = frequencyModel.RangeValueMin;
                coef.FixedValue = frequencyModel.FixedValue;
                coef.FrequencyType = frequencyModel.FrequencyType;
                // Each array is copied into a new buffer, so later writes to the caller's read
                // buffers do not change this object.
                coef.RGrayCoefData = new byte[rGrayCoefData.Length];
                Array.Copy(rGrayCoefData, coef.RGrayCoefData, rGrayCoefData.Length);
                coef.GGrayCoefData = new byte[gGrayCoefData.Length];
                Array.Copy(gGrayCoefData, coef.GGrayCoefData, gGrayCoefData.Length);
                coef.BGrayCoefData = new byte[bGrayCoefData.Length];
                Array.Copy(bGrayCoefData, coef.BGrayCoefData, bGrayCoefData.Length);
                coef.Magnitude = new byte[magnitude.Length];
                Array.Copy(magnitude, coef.Magnitude, magnitude.Length);
                coef.ColorManageData = new byte[colorManagement.Length];
                Array.Copy(colorManagement, coef.ColorManageData, colorManagement.Length);
                // Bytes 0 and 1 of the colour-management block act as flags, each set only when
                // equal to 0x05. GetColorGamutFromCoefficient applies the same byte-0 test before
                // decoding the gamut.
                coef.IsHaveColorGamut = colorManagement[0] == 0x05;
                coef.IsHavePreciseGray = colorManagement[1] == 0x05;
                return coef;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     转换寄存器数据类
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="regList">寄存器集合</param>
        public static void ConvertRegisterData(byte[] data, List<Register> regList)
        {
            // An empty or null buffer leaves every register as it was.
            if (data == null || data.Length == 0)
                return;
            // Each register takes 8 bytes: R, G, B and V as 16-bit little-endian pairs. A buffer
            // too short for the whole list changes nothing, and extra bytes are ignored. For
            // example, register 1 reads R from bytes 8 (low) and 9 (high).
            if (regList.Count * 8 > data.Length)
                return;
            for (int i = 0; i < regList.Count; i++)
            {
                regList[i].R = ((uint)data[i * 8 + 1] << 8) | data[i * 8];
                regList[i].G = ((uint)data[i * 8 + 3] << 8) | data[i * 8 + 2];
                regList[i].B = ((uint)data[i * 8 + 5] << 8) | data[i * 8 + 4];
                regList[i].V = ((uint)data[i * 8 + 7] << 8) | data[i * 8 + 6];
            }
        }

        /// <summary>
        /// 转换寄存器数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="regList"></param>
        public static void ConvertXMChipRegisterData(byte[] data, List<Register> regList)
        {
            // Null or empty data leaves the registers untouched.
            if (data == null || data.Length == 0)
                return;
            // This layout packs 6 bytes per register, R, G and B only, so each V keeps its
            // previous value. For example, register 2 starts at byte 12.
            if (regList.Count * 6 > data.Length)
                return;
            for (int i = 0; i < regList.Count; i++)
            {
                regList[i].R = ((uint)data[i * 6 + 1] << 8) | data[i * 6];
                regList[i].G = ((uint)data[i * 6 + 3] << 8) | data[i * 6 + 2];
                regList[i].B = ((uint)data[i * 6 + 5] << 8) | data[i * 6 + 4];
            }
        }

        /// <summary>
        ///     转换图像引擎相关信息到接收卡
        /// </summary>
        /// <param name="cardReadParam">接收卡读取类</param>
        /// <param name="card">接收卡</param>
        public static bool ConvertImageEngineInfoToReceiverCard(RecviverCardReadParam cardReadParam, ReceiverCard card)
        {
            // Returns false when there is no card or no calibration list with at least one entry.
            // cardReadParam and its Address200Data are used below without a null check.
            if (card == null ||
                !(card.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList?.Any() ?? false))
                return false;
            // The dictionary is replaced before the null check on the next list, so even that
            // false return leaves the card with an empty dictionary.
            card.ChipListImageQuality = new Dictionary<object, object>();
            // Only the first mode's coefficient list is converted, and any later entries in the
            // outer list are ignored.
            var list = card.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList[0].PreciseGrayscaleCoefsList;
            if (list == null)
                return false;
            foreach (var coef in list)
            {
                // The key object takes RangeValueMax as its frequency, which for fixed-frequency
                // models equals FixedValue. A key is marked complete only when both the gamut flag
                // and the precise-gray flag are set.
                var modelParent = new CollectModelParent();
                modelParent.CollectHz = coef.RangeValueMax;
                modelParent.isComplete = coef.IsHaveColorGamut && coef.IsHavePreciseGray;
                modelParent.ModeName = card.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList[0].ModeName;

                var collectInfo = new ImageEngineCollectInfo();
                collectInfo.FineGrayInfo = new LEDFineGrayInfo();
                collectInfo.FineGrayInfo.RGrayCoeffs = coef.RGrayCoefData;
                collectInfo.FineGrayInfo.GGrayCoeffs = coef.GGrayCoefData;
                collectInfo.FineGrayInfo.BGrayCoeffs = coef.BGrayCoefData;
                collectInfo.FineGrayInfo.Magnitudes = coef.Magnitude;
                // Gamut information is attached only when the colour-management block decodes.
                // Otherwise ColorGamutInfo is not set here.
                if (GetColorGamutFromCoefficient(coef.ColorManageData, out var ColorOriginalInfo, out var ColorTargetNameInfo))
                {
                    collectInfo.ColorGamutInfo = new LEDColorGamutInfo();
                    collectInfo.ColorGamutInfo.LEDColorGamnut = ColorOriginalInfo;
                    collectInfo.ColorGamutInfo.TargetColorGamnut = ColorTargetNameInfo;
                }
                collectInfo.LEDBrightInfo = new LEDBrightInfo();
                // Both brightness values come from card.NcpSpace, which must be non-null.
                collectInfo.LEDBrightInfo.MaxBrightness = card.NcpSpace.MaxBrightness;
                collectInfo.LEDBrightInfo.PeakBrightness = card.NcpSpace.PeakBrightness;
                collectInfo.ImageQualityConfig = new ImageQualityConfig();
                // The config frequency is fixed at 60 whatever frequency the key carries.
                collectInfo.ImageQualityConfig.CollectHz = 60;
                // Byte 412 is shared by IsO22bit, SelectBitWide and Is18Bit. Here both nibbles
                // matter: 0x35 gives true, while 0x05 gives false because its upper nibble is
                // zero.
                collectInfo.ImageQualityConfig.IsO22bit = cardReadParam.Address200Data[412] >> 4 != 0 && (cardReadParam.Address200Data[412] & 0x0F) == 0x05;
                collectInfo.ImageQualityConfig.IsOGrayscale = cardReadParam.Address200Data[370] == 0x03;
                // Byte 472 gives the bit depth directly, with no masking.
                collectInfo.ImageQualityConfig.SelectBitWide = (int)ByteOperation.GetBitsValue(cardReadParam.Address200Data[412], 6, 4);
                collectInfo.ImageQualityConfig.SelectBitDepth = cardReadParam.Address200Data[472];
                // The offset-400 block is optional, and when it is missing or empty the gray-level
                // fields keep their defaults.
                if (cardReadParam.Address200Offset400Data?.Any() ?? false)
                {
                    collectInfo.ImageQualityConfig.IsCheckStartGrayLevel = cardReadParam.Address200Offset400Data[200] == 0x55;
                    // Byte 201 holds two fields, its low bits for R and its high bits for G, while
                    // B takes the whole of byte 202.
                    collectInfo.ImageQualityConfig.SelectGrayLevelR = (int)ByteOperation.GetBitsValue(cardReadParam.Address200Offset400Data[201], 3, 0);
                    collectInfo.ImageQualityConfig.SelectGrayLevelG = (int)ByteOperation.GetBitsValue(cardReadParam.Address200Offset400Data[201], 7, 4);
                    collectInfo.ImageQualityConfig.SelectGrayLevelB = cardReadParam.Address200Offset400Data[202];
                }
                if (cardReadParam.SoftWareSpaceData != null)
                {
                    // ElementAtOrDefault yields 0 when the array has fewer than 388 bytes, so a
                    // short buffer gives false instead of throwing.
                    collectInfo.ImageQualityConfig.IsColorTemperatureSpeedUp = cardReadParam.SoftWareSpaceData.ElementAtOrDefault(387) == 0x05;
                }

                collectInfo.LowGrayMGInfo = new LowGrayMGInfo();
                // The lookup tables are assigned by reference, so this object shares arrays with
                // cardReadParam rather than holding copies.
                collectInfo.LowGrayMGInfo.PWMLUT = cardReadParam.PWMLUT;
                collectInfo.LowGrayMGInfo.OddPWMLUT = cardReadParam.OddPWMLUT;
                collectInfo.LowGrayMGInfo.EvenPWMLUT = cardReadParam.EvenPWMLUT;
                collectInfo.LowGrayMGInfo.PAMLUT_R = cardReadParam.PAMLUT_R;
                collectInfo.LowGrayMGInfo.PAMLUT_G = cardReadParam.PAMLUT_G;
                collectInfo.LowGrayMGInfo.PAMLUT_B = cardReadParam.PAMLUT_B;
                collectInfo.LowGrayMGInfo.PAMLUT = cardReadParam.PAMLUT;
                // When the global flag is off, Is18Bit keeps its default. Only the low nibble of
                // byte 412 is tested, unlike IsO22bit.
                if (ConstFunctionList.Instance.IsSupport18Bit)
                    collectInfo.ImageQualityConfig.Is18Bit = (cardReadParam.Address200Data[412] & 0x0F) == 0x05;
                // This must stay after the IsO22bit and IsOGrayscale assignments, because it
                // combines their final values.
                collectInfo.ImageQualityConfig.IsOMagicGray = (collectInfo.ImageQualityConfig.IsO22bit || collectInfo.ImageQualityConfig.IsOGrayscale);
                // Both key and value are stored as JSON strings. Two coefficient sets with the
                // same maximum frequency, completeness and mode name produce equal keys, and the
                // later one overwrites the earlier.
                card.ChipListImageQuality[modelParent.ToJson()] = collectInfo.ToJson();
            }
            return true;
        }

        /// <summary>
        ///     解析校正系数获得为色域
        /// </summary>
        /// <param name="data">需要解析的数据</param>
        /// <param name="originalInfo">原生的色域</param>
        /// <param name="targetNameInfo">目标色域</param>
        /// <returns>解析成功与否</returns>
        public static bool GetColorGamutFromCoefficient(byte[] data, out ColorGamut originalInfo,
            out ColorGamut targetNameInfo)
        {
            // Both out values are pre-filled with empty points, so callers get non-null objects
            // even when decoding fails.
            originalInfo = new ColorGamut
            {
                RedPoint = new OneColorPoint(),
                GreenPoint = new OneColorPoint(),
                BluePoint = new OneColorPoint(),
                WhitePoint = new OneColorPoint()
            };
            targetNameInfo = new ColorGamut
            {
                RedPoint = new OneColorPoint(),
                GreenPoint = new OneColorPoint(),
                BluePoint = new OneColorPoint(),
                WhitePoint = new OneColorPoint()
            };
            //数据长度不对
            if (data == null || data.Length < 256)
                return false;
            //色域管理没有显示校正
            if (data[0] != 0x05)
                return false;
            // Any exception raised while decoding returns false, and the out objects may then be
            // only partly filled.
            try
            {
                #region 原始面板色域

                // Each colour point takes 8 bytes: X at +0, Y at +2, the whole part of the
                // luminance at +4 and its decoded part at +6, each byte pair passed high byte
                // first. Red starts at 0x10, green at 0x18, blue at 0x20 and white at 0x28.
                originalInfo.RedPoint.X = ColorManageConvert.CovertToDouble(data[0x11], data[0x10]);
                originalInfo.RedPoint.Y = ColorManageConvert.CovertToDouble(data[0x13], data[0x12]);
                // The luminance adds a plain 16-bit integer to the decoded value, so bytes 0x14 =
                // 0x2C and 0x15 = 0x01 contribute 300 before the second part is added.
                originalInfo.RedPoint.Lum = ((data[0x15] << 8) | data[0x14]) +
                                            ColorManageConvert.CovertToDouble(data[0x17], data[0x16]);
                originalInfo.GreenPoint.X = ColorManageConvert.CovertToDouble(data[0x19], data[0x18]);
                originalInfo.GreenPoint.Y = ColorManageConvert.CovertToDouble(data[0x1B], data[0x1A]);
                originalInfo.GreenPoint.Lum = ((data[0x1D] << 8) | data[0x1C]) +
                                              ColorManageConvert.CovertToDouble(data[0x1F], data[0x1E]);
                originalInfo.BluePoint.X = ColorManageConvert.CovertToDouble(data[0x21], data[0x20]);
                originalInfo.BluePoint.Y = ColorManageConvert.CovertToDouble(data[0x23], data[0x22]);
                originalInfo.BluePoint.Lum = ((data[0x25] << 8) | data[0x24]) +
                                             ColorManageConvert.CovertToDouble(data[0x27], data[0x26]);
                originalInfo.WhitePoint.X = ColorManageConvert.CovertToDouble(data[0x29], data[0x28]);
                originalInfo.WhitePoint.Y = ColorManageConvert.CovertToDouble(data[0x2B], data[0x2A]);
                originalInfo.WhitePoint.Lum = ((data[0x2D] << 8) | data[0x2C]) +
                                              ColorManageConvert.CovertToDouble(data[0x2F], data[0x2E]);
                #endregion 原始面板色域
                #region 目标名义面板色域

                // The target gamut uses the same 8-byte-per-point layout as the original, 0x30
                // bytes further on: red at 0x40, green at 0x48, blue at 0x50 and white at 0x58.
                targetNameInfo.RedPoint.X = ColorManageConvert.CovertToDouble(data[0x41], data[0x40]);
                targetNameInfo.RedPoint.Y = ColorManageConvert.CovertToDouble(data[0x43], data[0x42]);
                targetNameInfo.RedPoint.Lum = ((data[0x45] << 8) | data[0x44]) +
                                              ColorManageConvert.CovertToDouble(data[0x47], data[0x46]);
                targetNameInfo.GreenPoint.X = ColorManageConvert.CovertToDouble(data[0x49], data[0x48]);
                targetNameInfo.GreenPoint.Y = ColorManageConvert.CovertToDouble(data[0x4B], data[0x4A]);
                targetNameInfo.GreenPoint.Lum = ((data[0x4D] << 8) | data[0x4C]) +
                                                ColorManageConvert.CovertToDouble(data[0x4F], data[0x4E]);
                targetNameInfo.BluePoint.X = ColorManageConvert.CovertToDouble(data[0x51], data[0x50]);
                targetNameInfo.BluePoint.Y = ColorManageConvert.CovertToDouble(data[0x53], data[0x52]);
                targetNameInfo.BluePoint.Lum = ((data[0x55] << 8) | data[0x54]) +
                                               ColorManageConvert.CovertToDouble(data[0x57], data[0x56]);
                targetNameInfo.WhitePoint.X = ColorManageConvert.CovertToDouble(data[0x59], data[0x58]);
                targetNameInfo.WhitePoint.Y = ColorManageConvert.CovertToDouble(data[0x5B], data[0x5A]);
                targetNameInfo.WhitePoint.Lum = ((data[0x5D] << 8) | data[0x5C]) +
                                                ColorManageConvert.CovertToDouble(data[0x5F], data[0x5E]);

                #endregion 目标名义面板色域

                // Only the bytes up to 0x5F are decoded, even though 256 bytes are required above.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 转换模式公共参数对象集合
        /// </summary>
        /// <param name="cardReadParam">读取的参数</param>
        /// <param name="card">接收卡</param>
        public static bool ConvertModelCommonParamsToReceiverCard(RecviverCardReadParam cardReadParam, ReceiverCard card)
        {
            // The working list pairs each mode name with its parameter object.
            List<Tuple<string, ModelCommonParam>> tempList = null;
            // The cast requires ModelCommonParams to be a List<object> or null. If the number of
            // stored entries differs from the number of modes, a null list included, the list is
            // rebuilt with a default parameter object per mode. Otherwise the existing tuples are
            // reused, and items of another type are dropped by OfType.
            if ((((List<object>)card.ModelCommonParams)?.Count ?? 0) != card.Modes.Count())
            {
                tempList = card.Modes.Select(s => Tuple.Create(s, new ModelCommonParam())).ToList();
            }
            else
            {
                tempList = ((List<object>)card.ModelCommonParams).OfType<Tuple<string, ModelCommonParam>>().ToList();
            }
            // The source bytes are card-wide, so every mode receives the same values.
            foreach (var tuple in tempList)
            {
                // When the offset-400 block is absent, these two flags keep whatever the tuple
                // already held.
                if (cardReadParam.Address200Offset400Data?.Any() ?? false)
                {
                    tuple.Item2.IsCheckAirspace = cardReadParam.Address200Offset400Data[195] == 0x55;
                    tuple.Item2.PhaseJitter = cardReadParam.Address200Offset400Data[196] == 0x55;
                }

                // The buffer must reach index 466, hence the length test of 467.
                if (cardReadParam.SoftWareSpaceData?.Length >= (466 + 1))
                {
                    tuple.Item2.GrayCoefficient = cardReadParam.SoftWareSpaceData[465];
                    tuple.Item2.GrayNumber = cardReadParam.SoftWareSpaceData[466];
                }
            }
            // The list is written back as object-typed tuples. When the number of modes is
            // unchanged, the next call passes the count check and updates these same objects.
            card.ModelCommonParams = ((IEnumerable)tempList).OfType<object>().ToList();
            // After the card is updated, this method returns true on every path.
            return true;
        }

        /// <summary>
        /// 解析以适应频率3逐频数据
        /// </summary>
        /// <param name="oneFrequencyData">逐频</param>
        /// <returns>元组编号：1.逐频数据头 [O:32]  2. 器件基础配置参数BaseConfig  [32:1024]  3. DOT_Repair  [1024:2048]  4. TrimValue[2048:4096] 5. LUT[4096:6144]  6. MBIT_Function[6144:8192]
        ///   7. CrossFreq [8192:8208] 
        /// </returns>
        public static Tuple<byte[], byte[], byte[], byte[], byte[], byte[], byte[]> ParseFre3OneFrequencyData(byte[] oneFrequencyData)
        {
            // The input must be at least 64 KiB, but only the first 8208 bytes are read.
            if (oneFrequencyData == null || oneFrequencyData.Length < 65536)
                return null;
            byte[] fre3Head = new byte[32];
            // The base configuration is 992 bytes because it fills the rest of the first KiB after
            // the 32-byte header.
            byte[] baseConfig = new byte[992];
            byte[] dotRepair = new byte[1024];
            byte[] trimValue = new byte[2048];
            byte[] LUT = new byte[2048];
            byte[] mbitFunction = new byte[2048];
            byte[] CrossFreq = new byte[16];
            // Each section is copied into its own array, so the returned buffers do not alias the
            // input.
            Array.Copy(oneFrequencyData, 0, fre3Head, 0, fre3Head.Length);
            Array.Copy(oneFrequencyData, 32, baseConfig, 0, baseConfig.Length);
            Array.Copy(oneFrequencyData, 1 * 1024, dotRepair, 0, dotRepair.Length);
            Array.Copy(oneFrequencyData, 2 * 1024, trimValue, 0, trimValue.Length);
            Array.Copy(oneFrequencyData, 4 * 1024, LUT, 0, LUT.Length);
            Array.Copy(oneFrequencyData, 6 * 1024, mbitFunction, 0, mbitFunction.Length);
            // The cross-frequency section is the 16 bytes starting at byte 8192, right after the 2
            // KiB section at 6144.
            Array.Copy(oneFrequencyData, 8 * 1024, CrossFreq, 0, CrossFreq.Length);
            return new Tuple<byte[], byte[], byte[], byte[], byte[], byte[], byte[]>(fre3Head,baseConfig,dotRepair,trimValue,
                LUT,mbitFunction,CrossFreq);
        }

        /// <summary>
        ///     转换寄存器数据类-MBI5850
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="regList">寄存器集合</param>
        public static void ConvertChipMBI5850RegisterData(byte[] data, List<Register> regList)
        {
            // Null or empty data leaves the registers unchanged.
            if (data == null || data.Length == 0)
                return;
            // The loops below use fixed counts: they write registers 0 to 7 and read bytes 0 to
            // 47. Callers must supply at least 8 registers and 48 bytes.
            if (regList.Count  * 6 > data.Length)
                return;
            // Registers 0 and 1 are packed as RGB triples, 6 bytes each, in bytes 0 to 11.
            for (int i = 0; i < 2; i++)
            {
                regList[i].R = ((uint)data[i * 6 + 1] << 8) | data[i * 6];
                regList[i].G = ((uint)data[i * 6 + 3] << 8) | data[i * 6 + 2];
                regList[i].B = ((uint)data[i * 6 + 5] << 8) | data[i * 6 + 4];
            }
            // Registers 2 to 7 come from three separate 12-byte planes, R at 12, G at 24 and B at
            // 36. For example, register 2 reads R from 12 and 13, G from 24 and 25, and B from 36
            // and 37.
            for (int i = 0; i < 6; i++)
            {
                regList[i+2].R = ((uint)data[12 +i*2 + 1] << 8) | data[12 + i * 2];
                regList[i + 2].G = ((uint)data[24 + i * 2 + 1] << 8) | data[24 + i * 2];
                regList[i + 2].B = ((uint)data[36 + i * 2 + 1] << 8) | data[36 + i * 2];
            }
        }

	/// <summary>
        /// 转换读取到的数据-MY9758
        /// </summary>
        /// <param name="readScanBoardParam"></param>
        /// <param name="regList"></param>
        public static void ConvertChipMY9758RegisterData(RecviverCardReadParam readScanBoardParam, List<Register> regList)
        {
            // regList is not checked, and it needs at least two entries for the fixed writes
            // below.
            if (readScanBoardParam == null ||
                readScanBoardParam.ChipRegGoupsData == null ||
                readScanBoardParam.Address200Data == null ||
                readScanBoardParam.ChipRegGoupsData.Length == 0)
                return;
            var byteChipRegGoupsData = readScanBoardParam.ChipRegGoupsData;
            var address200Data = readScanBoardParam.Address200Data;
            // Registers 0 and 1 come from Address200Data, at bytes 141 to 148 and 234 to 241, each
            // as 8-byte little-endian R, G, B, V values.
            regList[0].R = ((UInt32)address200Data[142] << 8) | address200Data[141];
            regList[0].G = ((UInt32)address200Data[144] << 8) | address200Data[143];
            regList[0].B = ((UInt32)address200Data[146] << 8) | address200Data[145];
            regList[0].V = ((UInt32)address200Data[148] << 8) | address200Data[147];

            regList[1].R = ((UInt32)address200Data[235] << 8) | address200Data[234];
            regList[1].G = ((UInt32)address200Data[237] << 8) | address200Data[236];
            regList[1].B = ((UInt32)address200Data[239] << 8) | address200Data[238];
            regList[1].V = ((UInt32)address200Data[241] << 8) | address200Data[240];
            // If the group data is too short, registers 0 and 1 have already been updated and the
            // rest stay unchanged.
            if (byteChipRegGoupsData.Length < ((regList.Count - 2) * 8))
                return;
            // Register i reads group i - 2, so register 2 takes bytes 0 to 7 of ChipRegGoupsData.
            for (int i = 2; i < regList.Count; i++)
            {
                regList[i].R = ((UInt32)byteChipRegGoupsData[(i - 2) * 8 + 1] << 8) | byteChipRegGoupsData[(i - 2) * 8];
                regList[i].G = ((UInt32)byteChipRegGoupsData[(i - 2) * 8 + 3] << 8) | byteChipRegGoupsData[(i - 2) * 8 + 2];
                regList[i].B = ((UInt32)byteChipRegGoupsData[(i - 2) * 8 + 5] << 8) | byteChipRegGoupsData[(i - 2) * 8 + 4];
                regList[i].V = ((UInt32)byteChipRegGoupsData[(i - 2) * 8 + 7] << 8) | byteChipRegGoupsData[(i - 2) * 8 + 6];
            }
        }

        /// <summary>
        /// 转换读取到的数据-MY9758A
        /// </summary>
        /// <param name="readScanBoardParam"></param>
        /// <param name="regList"></param>
        public static void ConvertMY9758ARegisterData(RecviverCardReadParam readScanBoardParam, List<Register> regList)
        {
            // offset maps registers 2 to 5 onto groups 0 to 3 of ChipRegGoupsData. offSet2 maps
            // register 8 onto group 4, bytes 32 to 39.
            int offset = 2;
            byte offSet2 = 4;

            // No null or length checks are made here. regList needs at least 9 entries, and the
            // group data needs 40 bytes when manual mode is on, 32 otherwise.
            var byteChipRegGoupsData = readScanBoardParam.ChipRegGoupsData;
            var address200Data = readScanBoardParam.Address200Data;
            // The temporary buffer is reused. Each Array.Copy overwrites all 8 bytes before
            // BytesToRegister reads them, so no data from the previous register carries over.
            byte[] tempArr = new byte[8];
            Array.Copy(address200Data, 141, tempArr, 0, tempArr.Length);
            BytesToRegister(tempArr, regList[0]);
            Array.Copy(address200Data, 234, tempArr, 0, tempArr.Length);
            BytesToRegister(tempArr, regList[1]);
            // Registers 6 and 7 come from Address200Data at 113 and 245. Register 6 must be filled
            // before the flag below reads it.
            Array.Copy(address200Data, 113, tempArr, 0, tempArr.Length);
            BytesToRegister(tempArr, regList[6]);
            Array.Copy(address200Data, 245, tempArr, 0, tempArr.Length);
            BytesToRegister(tempArr, regList[7]);
            // The branch is decided by the upper bits of register 6's B value, which came from
            // Address200Data.
            bool isManualOff = 0 != UIntOperation.GetBitsValue(regList[6].B, 15, 8); //是否手动去点
            if (isManualOff)
            {
                // Registers 6 and 7 are skipped because they were already filled from
                // Address200Data.
                for (int i = 2; i < 9; i++)
                {
                    if (i == 6 || i == 7)
                        continue;
                    else if (i == 8)
                    {
                        // In this branch register 8 reads group 4, bytes 32 to 39, of the chip
                        // data.
                        regList[i].R = ((UInt32)byteChipRegGoupsData[(i - offSet2) * 8 + 1] << 8) | byteChipRegGoupsData[(i - offSet2) * 8];
                        regList[i].G = ((UInt32)byteChipRegGoupsData[(i - offSet2) * 8 + 3] << 8) | byteChipRegGoupsData[(i - offSet2) * 8 + 2];
                        regList[i].B = ((UInt32)byteChipRegGoupsData[(i - offSet2) * 8 + 5] << 8) | byteChipRegGoupsData[(i - offSet2) * 8 + 4];
                        regList[i].V = ((UInt32)byteChipRegGoupsData[(i - offSet2) * 8 + 7] << 8) | byteChipRegGoupsData[(i - offSet2) * 8 + 6];
                    }
                    else
                    {
                        regList[i].R = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 1] << 8) | byteChipRegGoupsData[(i - offset) * 8];
                        regList[i].G = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 3] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 2];
                        regList[i].B = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 5] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 4];
                        regList[i].V = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 7] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 6];
                    }
                }
            }
            else
            {
                // This loop matches the one above except for where register 8 comes from.
                for (int i = 2; i < 9; i++)
                {
                    if (i == 6 || i == 7)
                        continue;
                    else if(i==8)
                    {
                        // Without the flag, register 8 comes from Address200Data at 344 to 351
                        // instead of the chip data.
                        Array.Copy(address200Data, 344, tempArr, 0, tempArr.Length);
                        BytesToRegister(tempArr, regList[8]);
                    }
                    else
                    {
                        regList[i].R = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 1] << 8) | byteChipRegGoupsData[(i - offset) * 8];
                        regList[i].G = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 3] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 2];
                        regList[i].B = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 5] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 4];
                        regList[i].V = ((UInt32)byteChipRegGoupsData[(i - offset) * 8 + 7] << 8) | byteChipRegGoupsData[(i - offset) * 8 + 6];
                    }
                }
            }
            
        }

        /// <summary>
        ///     字节数组转 Register 对象
        /// </summary>
        /// <param name="data"></param>
        /// <param name="register"></param>
        public static void BytesToRegister(byte[] data, Register register)
        {
            // At least 6 bytes fill R, G and B, and V is written only when 8 or more bytes are
            // present. Otherwise V keeps its value.
            if (data == null || data.Length < 6)
                return;
            register = register ?? new Register();
            register.R = ((uint)data[1] << 8) | data[0];
            register.G = ((uint)data[3] << 8) | data[2];
            register.B = ((uint)data[5] << 8) | data[4];
            if (data.Length >= 8)
            {
                register.V = ((uint)data[7] << 8) | data[6];
            }
        }

        /// <summary>
        ///     字节数组转换接收卡对象
        /// </summary>
        /// <param name="data"></param>
        /// <param name="card"></param>
        public static void BytesToReceiverCard(byte[] data, RegValueGroup card)
        {
            // Bytes map to Red, Green, Blue and, when present, VRed, using the same little-endian
            // layout as BytesToRegister.
            if (data == null || data.Length < 6)
                return;
            if (card == null)
            {
                return;
            }
            card.Red = ((uint)data[1] << 8) | data[0];
            card.Green = ((uint)data[3] << 8) | data[2];
            card.Blue = ((uint)data[5] << 8) | data[4];
            // With only 6 or 7 bytes, VRed is left unchanged.
            if (data.Length >= 8)
            {
                card.VRed = ((uint)data[7] << 8) | data[6];
            }
        }

        /// <summary>
        /// 转换读取到的数据-MBI5864
        /// </summary>
        public static void ConvertChipMBI5864RegisterData(RecviverCardReadParam readScanBoardParam, List<Register> regList)
        {
            // regList is not checked, but it may be empty: then the loop does nothing.
            if (readScanBoardParam == null ||
                readScanBoardParam.ChipRegGoupsData == null ||
                readScanBoardParam.Address200Data == null ||
                readScanBoardParam.ChipRegGoupsData.Length == 0)
                return;
            var byteChipRegGoupsData = readScanBoardParam.ChipRegGoupsData;

            // Each register takes 8 bytes. A buffer too short for the whole list leaves every
            // register unchanged.
            if (byteChipRegGoupsData.Length < (regList.Count * 8))
                return;
            for (int i = 0; i < regList.Count; i++)
            {
                // The first two registers are swapped: register 0 reads group 1 (bytes 8 to 15)
                // and register 1 reads group 0 (bytes 0 to 7).
                if (i == 0 || i == 1)
                {
                    regList[i].R = ((UInt32)byteChipRegGoupsData[(1 - i) * 8 + 1] << 8) | byteChipRegGoupsData[(1 - i) * 8];
                    regList[i].G = ((UInt32)byteChipRegGoupsData[(1 - i) * 8 + 3] << 8) | byteChipRegGoupsData[(1 - i) * 8 + 2];
                    regList[i].B = ((UInt32)byteChipRegGoupsData[(1 - i) * 8 + 5] << 8) | byteChipRegGoupsData[(1 - i) * 8 + 4];
                    regList[i].V = ((UInt32)byteChipRegGoupsData[(1 - i) * 8 + 7] << 8) | byteChipRegGoupsData[(1 - i) * 8 + 6];
                }
                else
                {
                    // From register 2 on, register i reads group i directly, so register 3 takes
                    // bytes 24 to 31.
                    regList[i].R = ((UInt32)byteChipRegGoupsData[i * 8 + 1] << 8) | byteChipRegGoupsData[i * 8];
                    regList[i].G = ((UInt32)byteChipRegGoupsData[i * 8 + 3] << 8) | byteChipRegGoupsData[i * 8 + 2];
                    regList[i].B = ((UInt32)byteChipRegGoupsData[i * 8 + 5] << 8) | byteChipRegGoupsData[i * 8 + 4];
                    regList[i].V = ((UInt32)byteChipRegGoupsData[i * 8 + 7] << 8) | byteChipRegGoupsData[i * 8 + 6];
                }
            }
        }
    }
}
