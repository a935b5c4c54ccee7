/*
 * Builds the packets that carry stored image-quality coefficients for a receiver card, in one of
 * two forms picked by the generic type: PackageRequest objects or Block objects from
 * SendPackage.GetBlock. GetImageEnginePackage finds the calibration entry for the card's selected
 * mode and the scene's frequency and packs its R, G, B and magnitude data plus an optional
 * colour-management block; GetColorGamutPackageList packs a colour block from a list.
 * CroppingGrayCoefficient instead recomputes gray coefficients from per-scene collection settings
 * that GetConfigByJson reads from the card.
 */
using ChipCommon.Model;
using Commom.Helper;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities;
using PDLayer.Bin;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ChipCommon.Factory
{
    /// <summary>
    /// 画质引擎工厂帮助类
    /// </summary>
    public class ImageEngineHelper
    {
        /// <summary>
        /// 获得系数包
        /// </summary>
        /// <typeparam name="TSource">包类型</typeparam>
        /// <param name="receiver">接收卡对象</param>
        /// <param name="frequency">扫描场景参数</param>
        /// <returns></returns>
        public static List<TSource> GetImageEnginePackage<TSource>(ReceiverCard receiver, AddFrequencyModel frequency)
        {
            // The result is null, not an empty list, when calibration data is missing, no
            // coefficient set matches, or anything throws; it is an empty list when TSource is
            // neither PackageRequest nor Block, since every add sits behind a typeof check.
            List<TSource> packageList = new List<TSource>();

            if (receiver == null || receiver.MutiModeCalibrationInfo == null || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList == null
                || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList.Count == 0)
            {
                return null;
            }
            else
            {
                try
                {
                    OneMutiModePreciseGrayscaleCoef oneMutiModePreGrayScale = null;
                    if (receiver.MutiModeCalibrationInfo == null || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList == null)
                    {
                        return null;
                    }

                    // The selected mode name is Modes[SelectChipModelIndex]; with no entry of that
                    // name Find gives null, the next statement's member access throws
                    // NullReferenceException, and the catch returns null.
                    oneMutiModePreGrayScale = receiver.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(item => item.ModeName == receiver.Modes[receiver.SelectChipModelIndex]);

                    // The coefficient set is matched by the scene's type, then by its fixed value
                    // or by its range.
                    PreciseGrayscaleCoef oneFrequencyPreGrayScale = oneMutiModePreGrayScale.PreciseGrayscaleCoefsList?.Find(item => item.FrequencyType == frequency.FrequencyType
                        && (frequency.FrequencyType == FrequencyTypeEnum.Fixed ? item.FixedValue == frequency.FixedValue
                        : item.RangeValueMin == frequency.RangeValueMin && item.RangeValueMax == frequency.RangeValueMax));

                    byte[] grayCoef1Data = oneFrequencyPreGrayScale?.RGrayCoefData;
                    byte[] grayCoef2Data = oneFrequencyPreGrayScale?.GGrayCoefData;
                    byte[] grayCoef3Data = oneFrequencyPreGrayScale?.BGrayCoefData;
                    byte[] grayMagnitudeData = oneFrequencyPreGrayScale?.Magnitude;

                    // Past this check the matched set is non-null, so the four arrays are re-read
                    // from it directly; any single array may still be null.
                    if (oneMutiModePreGrayScale == null || oneMutiModePreGrayScale.PreciseGrayscaleCoefsList == null || oneFrequencyPreGrayScale == null)
                    {
                        return null;
                    }
                    grayCoef1Data = oneFrequencyPreGrayScale.RGrayCoefData;
                    grayCoef2Data = oneFrequencyPreGrayScale.GGrayCoefData;
                    grayCoef3Data = oneFrequencyPreGrayScale.BGrayCoefData;
                    grayMagnitudeData = oneFrequencyPreGrayScale.Magnitude;

                    // TSource picks the packet form. The four PackageRequests are added even when
                    // their DataFour is null, while the Block branch below skips null or empty
                    // arrays, so a Block list can hold fewer than four coefficient packets.
                    if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
                    {
                        packageList.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = grayCoef1Data, TagAddr = 76, Offset = 0, SleepTime = 50 }));
                        packageList.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = grayCoef2Data, TagAddr = 77, Offset = 0, SleepTime = 50 }));
                        packageList.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = grayCoef3Data, TagAddr = 78, Offset = 0, SleepTime = 50 }));

                        // 较竖偏差系数
                        packageList.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = grayMagnitudeData, TagAddr = 160, Offset = 474, SleepTime = 50 }));
                    }
                    else if (typeof(TSource) == typeof(Block))
                    {
                        if (grayCoef1Data != null && grayCoef1Data.Any())
                        {
                            packageList.Add((TSource)GetPackage(SendPackage.GetBlock(grayCoef1Data, 0x21000000, 0, 0, 0)));
                        }
                        if (grayCoef2Data != null && grayCoef2Data.Any())
                        {
                            packageList.Add((TSource)GetPackage(SendPackage.GetBlock(grayCoef2Data, 0x22000000, 0, 0, 0)));
                        }
                        if (grayCoef3Data != null && grayCoef3Data.Any())
                        {
                            packageList.Add((TSource)GetPackage(SendPackage.GetBlock(grayCoef3Data, 0x23000000, 0, 0, 0)));
                        }
                        if (grayMagnitudeData != null && grayMagnitudeData.Any())
                        {
                            // 较竖偏差系数
                            packageList.Add((TSource)GetPackage(SendPackage.GetBlock(grayMagnitudeData, 0x020001DA, 0, 0, 0)));
                        }
                    }

                    byte[] data = new byte[100];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = 0xff;
                    }
                    data[1] = 0x05;

                    if (oneFrequencyPreGrayScale.IsHaveColorGamut && oneFrequencyPreGrayScale.ColorManageData != null && oneFrequencyPreGrayScale.ColorManageData.Length != 0)
                    {
                        // With 120 bytes of colour data the first 100 are copied and the rest
                        // dropped. With 100 or fewer, the stored ColorManageData array itself
                        // becomes data, so the writes below change that array in place, and data
                        // shorter than 100 bytes makes the data[98] or data[99] write throw,
                        // ending in the catch with null.
                        if (oneFrequencyPreGrayScale.ColorManageData.Length > data.Length)
                        {
                            Array.Copy(oneFrequencyPreGrayScale.ColorManageData, 0, data, 0, data.Length);
                        }
                        else
                        {
                            data = oneFrequencyPreGrayScale.ColorManageData;
                        }
                        // The temperature is stored little-endian in the last two bytes: 6500
                        // (0x1964) gives data[98] = 0x64 and data[99] = 0x19; bits above the low
                        // 16 are dropped.
                        int temperature = GetOriginalTemperature(oneFrequencyPreGrayScale);
                        data[98] = (byte)temperature;
                        data[99] = (byte)(temperature >> 8);

                        // Bytes 0 and 1 are set after the copy so they are 0x05 whatever the
                        // colour data held there.
                        data[0] = 0x05;
                        data[1] = 0x05;
                        if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
                        {
                            packageList.Add((TSource)ImageEngineHelper.GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = data, TagAddr = 55, Offset = 768, SleepTime = 1000 }));
                        }
                        else if (typeof(TSource) == typeof(Block))
                        {
                            packageList.Add((TSource)ImageEngineHelper.GetPackage(SendPackage.GetBlock(data, 0x12000000, 0, 0, 0)));
                            // Block form adds a one-byte 0x0D block right after the colour block;
                            // GetColorGamutPackageList adds the same pair but passes 0, 2000, 100
                            // after the address where this passes 500, 0, 0.
                            packageList.Add((TSource)ImageEngineHelper.GetPackage(SendPackage.GetBlock(new byte[1] { 0x0D }, 0x01000011, 500, 0, 0)));
                        }
                    }
                    // List order is the coefficient packets R, G, B, magnitude, then the colour
                    // packets when present.
                    return packageList;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("获取画质引擎数据异常：" + ex.Message);
                    return null;
                }

            }

        }

        /// <summary>
        /// 裁剪灰度系数
        /// </summary>
        /// <param name="receiver">接收卡对象</param>
        /// <param name="frequency">当前扫描场景对象</param>
        /// <returns></returns>
        public static Tuple<byte[], byte[], byte[], byte[]> CroppingGrayCoefficient(ReceiverCard receiver, AddFrequencyModel frequency)
        {
            // 创建元组对象集合
            Tuple<byte[], byte[], byte[], byte[]> result = Tuple.Create<byte[], byte[], byte[], byte[]>(null, null, null, null);
            // 获取灰阶的深度
            bool isHighValid = !receiver.ConstData.CapabilityParam.IsHighValid;
            // 获取数据的深度
            uint grayDepth = receiver.ConstData.CapabilityParam.GrayDepth;
            // The gamma table is cropped from three capability values: GrayDepth, the inverse of
            // IsHighValid, and MaxGamma converted to int, which GetFineGrayCoef reuses.
            int maxGamma = (int)receiver.ConstData.CapabilityParam.MaxGamma;

            // 获取精细灰阶表
            int[] grayGammaTable = FineGrayCoefManger.CroppingGrayGammaTable(grayDepth, isHighValid, maxGamma);
            // 获取所有扫描场景的配置信息
            var imageQualityDic = GetConfigByJson(receiver);
            // 获取当前扫描场景的模式名称
            var currentModeName = receiver.Modes[receiver.SelectChipModelIndex];
            // 获取当前扫描场景的频率
            var currentFrequency = frequency.FrequencyType == FrequencyTypeEnum.Fixed ? frequency.FixedValue : frequency.RangeValueMax;
            // 匹配当前扫描场景的模式及频率对象
            var current = imageQualityDic.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key).ToString() == currentModeName
            && float.Parse(x.Key.GetType().GetProperty("CollectHz")?.GetValue(x.Key).ToString()) == currentFrequency);
            // 判断是否nulll
            if (current.Value == null)
                return result;
            // 获取扫描场景的灰度系数
            LEDFineGrayInfo currentLEDInfo = current.Value.FineGrayInfo;
            // 灰度系数计算
            if (current.Value.ImageQualityConfig != null && FineGrayCoefManger.GetFineGrayCoef(ref currentLEDInfo,
                    grayGammaTable, current.Value.ImageQualityConfig.IsCheckStartGrayLevel, current.Value.ImageQualityConfig.SelectGrayLevelR,
                    current.Value.ImageQualityConfig.SelectGrayLevelG, current.Value.ImageQualityConfig.SelectGrayLevelB, maxGamma))
            {
                // A scene matches when its key's ModeName and CollectHz properties, read by
                // reflection, equal the selected mode and, with CollectHz parsed as float,
                // FixedValue for fixed scenes or RangeValueMax for ranges. These arrays come from
                // currentLEDInfo as updated through ref by GetFineGrayCoef, and only when that
                // call returns true.
                result = Tuple.Create(currentLEDInfo.RGrayCoeffs, currentLEDInfo.GGrayCoeffs, currentLEDInfo.BGrayCoeffs, currentLEDInfo.Magnitudes);
            }
            // Otherwise, also when no scene matches, the tuple of four nulls is returned, so the
            // result is never null but each item may be; exceptions here are not caught.
            return result;
        }

        /// <summary>
        /// 获得画质引擎采集配置信息
        /// </summary>
        /// <param name="card">接收卡对象</param>
        /// <returns></returns>
        public static Dictionary<CollectModelParent, ImageEngineCollectInfo> GetConfigByJson(ReceiverCard card)
        {
            // Turns card.ChipListImageQuality into a typed dictionary: keys and values that aren't
            // yet CollectModelParent and ImageEngineCollectInfo are parsed as JSON from their
            // ToString text, and parse errors reach the caller uncaught.
            Dictionary<CollectModelParent, ImageEngineCollectInfo> imageQualityDic = new Dictionary<CollectModelParent, ImageEngineCollectInfo>();
            // 遍历获取所有扫描场景配置的采集信息
            foreach (var imageQualities in card.ChipListImageQuality)
            {
                CollectModelParent collectModelParent = null;
                ImageEngineCollectInfo imageEngineCollectInfo = null;
                if (!(imageQualities.Key is CollectModelParent))
                {
                    collectModelParent = Commom.Helper.JsonHelper.FromJson<CollectModelParent>(imageQualities.Key.ToString());
                }
                else
                    collectModelParent = (CollectModelParent)imageQualities.Key;

                if (!(imageQualities.Value is ImageEngineCollectInfo))
                {
                    imageEngineCollectInfo = Commom.Helper.JsonHelper.FromJson<ImageEngineCollectInfo>(imageQualities.Value.ToString());
                }
                else
                    imageEngineCollectInfo = (ImageEngineCollectInfo)imageQualities.Value;

                // Indexer assignment, not Add, so if two entries produce equal keys the later one
                // wins instead of throwing; key equality is whatever CollectModelParent defines.
                imageQualityDic[collectModelParent] = imageEngineCollectInfo;
            }
            return imageQualityDic;
        }

        /// <summary>
        /// 获得色域包
        /// </summary>
        /// <typeparam name="TSource">泛型类型</typeparam>
        /// <param name="grayscaleCoefsList">参数列表</param>
        /// <returns></returns>
        public static List<TSource> GetColorGamutPackageList<TSource>(List<PreciseGrayscaleCoef> grayscaleCoefsList)
        {
            List<TSource> packageList = new List<TSource>();
            // This 256-byte block of 0xFF with byte 1 at 0x05 is sent when no item has colour
            // data, so a PackageRequest list always gets exactly one entry, a Block list two, and
            // any other TSource an empty list.
            byte[] data = new byte[256];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = 0xff;
            }
            data[1] = 0x05;
            if (grayscaleCoefsList != null && grayscaleCoefsList.Count > 0)
            {
                foreach (PreciseGrayscaleCoef item in grayscaleCoefsList)
                {
                    if (item.IsHaveColorGamut && item.ColorManageData != null && item.ColorManageData.Length != 0)
                    {
                        // The first qualifying item wins; its ColorManageData array is used as is,
                        // with its own length, and bytes 0 and 1 of that stored array are set to
                        // 0x05 in place.
                        data = item.ColorManageData;
                        data[0] = 0x05;
                        data[1] = 0x05;
                        break;
                    }
                }
            }

            if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
            {
                // Compared with the colour request in GetImageEnginePackage, this one sets
                // SleepTime 0 and adds Timeout 2000 and AfterTimeout 100.
                packageList.Add((TSource)ImageEngineHelper.GetPackage(new Nova.DMLayer.Common.Data.PackageRequest()
                {
                    TagAddr = 55,
                    DataFour = data,
                    Offset = 768,
                    SleepTime = 0,
                    Timeout = 2000,
                    AfterTimeout = 100
                }));
            }
            else if (typeof(TSource) == typeof(PDLayer.Bin.Block))
            {
                packageList.Add((TSource)ImageEngineHelper.GetPackage(SendPackage.GetBlock(data, 0x12000000, 0, 0, 0)));
                packageList.Add((TSource)ImageEngineHelper.GetPackage(SendPackage.GetBlock(new byte[1] { 0x0D }, 0x01000011, 0, 2000, 100)));
            }

            return packageList;
        }

        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <typeparam name="TSource">泛型</typeparam>
        /// <param name="packageRequest">原始对象</param>
        /// <returns></returns>
        public static object GetPackage<TSource>(TSource packageRequest)
        {
            // Returns its argument unchanged as object; the callers' (TSource) casts succeed
            // because each call sits behind a typeof(TSource) check for that same type.
            return packageRequest;
        }

        /// <summary>
        /// 获取温度
        /// </summary>
        /// <param name="oneFrequencyPreGrayScale">频率当前色域参数</param>
        /// <returns></returns>
        private static int GetOriginalTemperature(PreciseGrayscaleCoef oneFrequencyPreGrayScale)
        {
            // The result is 0 when the colour-gamut chain is null, there is no Green item, or the
            // conversion returns null or a negative Item1; otherwise it is Item2 converted to int,
            // computed from the Green LED's LedCx and LedCy.
            int temperature = 0;
            if (oneFrequencyPreGrayScale != null && oneFrequencyPreGrayScale.LEDColorGamnut != null && oneFrequencyPreGrayScale.LEDColorGamnut.ColorItemList != null)
            {
                ColorItem colorItem = oneFrequencyPreGrayScale.LEDColorGamnut.ColorItemList.Find(x => x.ColLedType == LedType.Green);
                if (colorItem == null)
                {
                    return 0;
                }
                var temperatureFromXY = ColorManagerCoefConvert.GetTemperatureFromXY(colorItem.LedCx, colorItem.LedCy);
                if (temperatureFromXY != null && temperatureFromXY.Item1 >= 0)
                {
                    temperature = (int)temperatureFromXY.Item2;
                }
            }
            return temperature;
        }

    }
}
