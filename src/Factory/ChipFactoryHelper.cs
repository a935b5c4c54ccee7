/*
 * Builds chip plugin objects for the driver-IC screens. Each chip's .dll is loaded from a
 * "<logical name>_Dic" folder under ConstValue.ChipDllPath, and reflection picks the type whose
 * ChipPluginAttribute matches a frame-rate version or a support flag. Loaded assemblies are kept
 * in the static CommonConstValue.loadedAssemblies dictionary, keyed by file path, so each file's
 * bytes are read once; later lookups such as GetIsSupportFrequency reuse that entry, and
 * ClearDicDll drops entries. Package JSON is turned into the chosen type through
 * JsonHelper.FromJson, then decode chips, register labels, extended data groups and the main
 * window are filled in. Other methods work out which frame-rate versions a chip and a package ini
 * support, and find chip configs by code, product number and group code.
 */
#region 引用

using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Instances;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Controls.MessageBox;
using LangStrResource;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.DMLayer.Common;
using Nova.ProductPlatform.Common.Helper;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace ChipCommon.Factory
{
    /// <summary>
    /// Static helpers only, with no fields of its own. All shared state lives in
    /// CommonConstValue.Instance and CommonConstValue.loadedAssemblies, so loads and version
    /// choices made from one screen are seen by every later call.
    /// </summary>
    public class ChipFactoryHelper
    {
        /// <summary>
        ///     生成ICUserControl界面对象
        /// </summary>
        /// <param name="chipName">ic名称</param>
        /// <param name="codeChipName"></param>
        /// <param name="transferState">1：新建状态</param>
        /// <param name="isLCT"></param>
        /// <returns></returns>
        public static IChipUserControl CreateUserControl(string chipName, string codeChipName, TransferState transferState, out bool isLoadSucceed, bool isLCT = false)
        {
            // Starts false so that every early exit, including a failed CreateInstance, reports
            // failure to the caller.
            isLoadSucceed = false;
            // Sets a shared display flag before any plugin object is created; GetChip,
            // GetChipByJson and GetOldChipByJson set it the same way.
            Nova.DMLayer.Object.CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Visible;
            // LoadFrom uses the file path directly, unlike the chip loaders below, which load from
            // bytes and cache. The UI plugin dll has to sit in ConstValue.BasePath.
            Assembly assembly = Assembly.LoadFrom(ConstValue.BasePath + "\\Nova.PDLayer.Plugins.ChipCommonUI.dll");
            IChipUserControl ucMainWindow;
            // isLCT picks between two control types in the same plugin, both created by full type
            // name. The as-cast yields null if the type is missing or does not implement
            // IChipUserControl.
            if (isLCT)
            {
                ucMainWindow = assembly.CreateInstance("Nova.PDLayer.Plugins.ChipCommon.UC_FrequencyCommon_LCT") as IChipUserControl;
            }
            else
            {
                ucMainWindow = assembly.CreateInstance("Nova.PDLayer.Plugins.ChipCommon.UC_FrequencyCommon") as IChipUserControl;
            }


            // Init runs only on a created control, and its bool becomes isLoadSucceed; a null
            // control is returned with isLoadSucceed still false.
            if (ucMainWindow != null)
            {
                isLoadSucceed = ucMainWindow.Init(chipName, codeChipName, transferState);
            }
            // Written whether or not creation or Init succeeded, so this log line alone does not
            // mean the control loaded.
            LogHelper.WriteLog(new MsgInfo
            {
                Caption = "创建IC控件界面阶段完成",
            });

            return ucMainWindow;
        }

        #region 返回相关芯片<2021/8/9>

        /// <summary>
        ///     通过芯片类型获取ichip
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static IChipCommon GetChip(string chipType, FreVerionEnum freVerionEnum)
        {
            Nova.DMLayer.Object.CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Visible;
            // Maps the given name to the logical name used for folder names, so the folder
            // searched is ChipDllPath\<logical name>_Dic.
            chipType = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipType);
            var chipdll = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            //获取某文件下所有的文件路径，获取符合要求的文件夹路径 chip文件名前缀
            var path = FileHelper.GetAllFilePath(chipdll).Where(x => x.EndsWith(".dll"));
            // A folder with no .dll shows a tip box and returns null; the OK/Cancel answer is not
            // read.
            if (path.Count() == 0)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"),
                    ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"),
                    MessageBoxButton.OKCancel);
                return null;
            }

            //获取帧频最新版本的IC文件全路径
            var newVersionPath = path.ToList()[ReturnNewVersionIndex(path.ToArray())];
            byte[] buffer = null;
            Assembly assembly;
            // Loads from the file's bytes rather than its path, so the file is not held open.
            // Results are cached by full path because loading the same bytes again would give a
            // separate Assembly whose types are not equal to those already in use.
            if (!Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(newVersionPath))
            {
                buffer = System.IO.File.ReadAllBytes(newVersionPath);
                assembly = System.Reflection.Assembly.Load(buffer);
                Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath] = assembly;
            }
            else
            {
                assembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath];
            }


            // A null support flag makes RetrunFrequency compare VsFreqVersion; passing
            // FreVerionEnum.None instead takes the first plugin type found.
            var type = RetrunFrequency(assembly, freVerionEnum, null);
            if (type == null)
            {
                Common.Log.MsgInfo msgInfo = new Common.Log.MsgInfo();
                // string.Join over the single cached Assembly writes the assembly's full name into
                // the log caption.
                msgInfo.Caption = "序列化芯片对象为空：" + string.Join(", ", Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath]);
                LogHelper.WriteLog(msgInfo);
                return null;
            }

            // Assembly.CreateInstance by name needs a public parameterless constructor on the
            // plugin type.
            var ichip = assembly.CreateInstance(type.FullName) as IChipCommon;

            // The attribute is read from the runtime type. Its MainFrmDllFullName must have the
            // form "<dll file>,<type full name>"; for example, "Ui.dll,Ui.MainView" loads
            // BasePath\Ui.dll and creates Ui.MainView.
            ichip.ChipPlugin = Attribute.GetCustomAttribute(ichip.GetType(), typeof(ChipPluginAttribute)) as ChipPluginAttribute;
            var mainfrmfullname = ichip.ChipPlugin.MainFrmDllFullName.Split(',');
            // This LoadFile result is not put in loadedAssemblies. The control is cast with as, so
            // a type that is not a UserControl leaves MainWindow null.
            ichip.MainWindow = Assembly.LoadFile(ConstValue.BasePath + "\\" + mainfrmfullname[0]).CreateInstance(mainfrmfullname[1]) as UserControl;


            return ichip;
        }

        #region 老程序包（箱体）<2021年8月30日>
        /// <summary>
        /// 根据ini包中的IC列表获取IChip对象
        /// </summary>
        /// <param name="json"></param>
        /// <param name="chipType"></param>
        /// <param name="codeChipType"></param>
        /// <param name="allowTip"></param>
        /// <returns></returns>
        public static IChipCommon GetChipByJson(string json, string chipType, string codeChipType, bool allowTip = true)
        {
            Nova.DMLayer.Object.CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Visible;
            chipType = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipType);
            var chipdll = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            //获取某文件下所有的文件路径，获取符合要求的文件夹路径 chip文件名前缀
            var path = FileHelper.GetAllFilePath(chipdll).Where(x => x.EndsWith(".dll"));
            // allowTip only controls whether the error box appears; null is returned either way.
            if (path.Count() == 0)
            {
                if (allowTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return null;
            }
            //获取帧频最新版本的IC文件全路径
            string newVersionPath = path.ToList()[RetrurnIndexByVersion(path.ToArray(), Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ChipVersion)];
            // Uses the same cache-by-path rule as GetChip. The read after the if always goes
            // through the dictionary, so both branches use the cached instance.
            if (!Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(newVersionPath))
            {
                byte[] buffer = System.IO.File.ReadAllBytes(newVersionPath);
                var tempAssembly = System.Reflection.Assembly.Load(buffer);
                Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath] = tempAssembly;
            }
            Assembly assembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath];


            // Type selection order: an explicit FreqVersion on the receiver card wins. Otherwise,
            // if IsVsFreqMode is set, the version read from the first ChipList JSON is tried,
            // falling back to a match on IsVsFreqMode. If all of these leave null, the support
            // flag from GetIsSupportFrequency decides.
            Type asType = null;
            if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.HasValue)
            {
                asType = RetrunFrequency(assembly, Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
            }
            else
            {
                if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode.HasValue)
                {
                    // Worked case: a ChipList entry with VsFreqVersion 2 gives Version_5A. That
                    // value is stored back on the receiver card, so later calls take the
                    // FreqVersion branch.
                    FreVerionEnum freVerionEnum = GetFrequeencyVersionFromJson(Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance);
                    if (freVerionEnum == FreVerionEnum.None)
                    {
                        // None means the JSON held no known version, so the type is matched on
                        // IsSupportFrequency equal to IsVsFreqMode instead.
                        asType = RetrunFrequency(assembly, FreVerionEnum.None, Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode);
                    }
                    else
                    {
                        Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = freVerionEnum;
                        asType = RetrunFrequency(assembly, Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
                    }
                }
            }

            // Also reached when FreqVersion names a version that no plugin type in the assembly
            // declares, or when neither FreqVersion nor IsVsFreqMode is set.
            if (asType == null)//当可以选择场频时，查询的类型为空
            {
                // GetIsSupportFrequency finds the assembly in loadedAssemblies through its own
                // path choice, relying on the entry cached above.
                asType = RetrunFrequency(assembly, FreVerionEnum.None, GetIsSupportFrequency(chipType));
            }

            // FromJson is generic, so the runtime type found above is bound with MakeGenericMethod
            // and invoked as a static call (null target). The result is cast with as, so a type
            // that does not implement IChipCommon gives null.
            Type jsonhelpertType = typeof(JsonHelper);
            var jsonmethodInfo = jsonhelpertType.GetMethod("FromJson");
            var jsongenericMethod = jsonmethodInfo.MakeGenericMethod(asType);

            //ichip  当前IC
            IChipCommon ichip = jsongenericMethod.Invoke(null, new object[] { json }) as IChipCommon;

            //CodeChipList 集合处理，先针对路数编码
            List<object> codeChipObjList = new List<object>();
            // A failed deserialization skips all post-processing, and null is returned.
            if (ichip != null)
            {
                // Saved decode chips are each re-serialized and rebuilt as codeChipType objects.
                // Entries that fail to rebuild are dropped rather than kept as raw deserialized
                // objects.
                if (ichip.CodeChipList?.Count > 0)
                {
                    foreach (var item in ichip.CodeChipList)
                    {
                        IDecodeChipCommon tempCodeChip = CodeChipFactoryHelper.GetChipByJson(JsonHelper.ToJson(item), codeChipType);
                        if (tempCodeChip != null)
                        {
                            codeChipObjList.Add(tempCodeChip);
                        }
                    }
                }
                else
                {
                    // With no saved decode chips, one new decode chip per FrequencyDefaults entry
                    // is created in the Add state, so both lists line up by index; for example,
                    // three defaults give three decode chips.
                    for (int i = 0; i < ichip.FrequencyDefaults.Count; i++)
                    {
                        IDecodeChipCommon tempCodeChip = CodeChipFactoryHelper.GetDecodeChip(codeChipType);
                        if (tempCodeChip != null)
                        {
                            tempCodeChip.InitParam(TransferState.Add);
                            codeChipObjList.Add(tempCodeChip);
                        }
                    }
                }

                // The list is replaced even when empty, so the raw deserialized items never remain
                // on the chip.
                ichip.CodeChipList = codeChipObjList;

                // When ChipPlugin is null, the attribute is read from the type and fields are
                // copied from the shared old chip object. The type's VsFreqVersion then becomes
                // the receiver card's FreqVersion.
                if (ichip.ChipPlugin == null)/////箱体信息方式
                {
                    ichip.ChipPlugin = Attribute.GetCustomAttribute(ichip.GetType(), typeof(ChipPluginAttribute)) as ChipPluginAttribute;
                    ChipToChipList(ichip, Nova.DMLayer.Object.CommonConstValue.Instance.IChip);
                    Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = ichip.ChipPlugin.VsFreqVersion;
                }

                // The plugin's VsFreqVersion, not the receiver card's value, decides which
                // extended data-group property UpdateChipBPDataGroupExtend fills.
                var chipVerion = ichip.ChipPlugin.VsFreqVersion;
                UpdateChipBPDataGroupExtend(ichip, chipVerion);

                var mainfrmfullname = ichip.ChipPlugin.MainFrmDllFullName.Split(',');

                ichip.MainWindow = Assembly.LoadFile(ConstValue.BasePath + "\\" + mainfrmfullname[0]).CreateInstance(mainfrmfullname[1]) as UserControl;
                // Registers with no IndexMsg get their numeric Index as text, so Index 12 shows as
                // "12"; existing text is kept.
                if (ichip.Register?.Count > 0)
                {
                    foreach (var registerModel in ichip.Register)
                    {
                        registerModel.Registers?.ForEach(item =>
                        {
                            if (string.IsNullOrEmpty(item.IndexMsg))
                            {
                                item.IndexMsg = item.Index.ToString();
                            }
                        });
                    }
                }
                return ichip;
            }
            else
                return ichip;


        }

        /// <summary>
        /// 查询带芯片版本号的老芯片，目前芯片ChipSupports 信息并未适配，所以采用固定的芯片
        /// </summary>
        /// <param name="json"></param>
        /// <param name="chipType"> 芯片类型，如Chip_ICND2055</param>
        /// <returns></returns>
        public static IChipCommon GetOldChipByJson(string json, string chipType = "Chip_ICND2055")
        {
            Nova.DMLayer.Object.CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Visible;
            chipType = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipType);
            var chipdll = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            //获取某文件下所有的文件路径，获取符合要求的文件夹路径 chip文件名前缀
            var path = FileHelper.GetAllFilePath(chipdll).Where(x => x.EndsWith(".dll"));
            // Unlike GetChipByJson, this always shows the error box when the folder has no .dll.
            if (path.Count() == 0)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                return null;
            }
            //获取帧频最新版本的IC文件全路径
            string newVersionPath = path.ToList()[RetrurnIndexByVersion(path.ToArray(), Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ChipVersion)];

            if (!Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(newVersionPath))
            {
                byte[] buffer = System.IO.File.ReadAllBytes(newVersionPath);
                var tempAssembly = System.Reflection.Assembly.Load(buffer);
                Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath] = tempAssembly;
            }
            Assembly assembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath];

            // Follows GetChipByJson's order without reading the version from ChipList JSON:
            // FreqVersion first, then IsVsFreqMode, then GetIsSupportFrequency. A FreqVersion with
            // no matching type has no later fallback.
            Type asType;
            if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.HasValue)
            {
                asType = RetrunFrequency(assembly, Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
            }

            else
            {
                if (Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode.HasValue)
                {
                    asType = RetrunFrequency(assembly, FreVerionEnum.None, Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode);
                }
                else
                {
                    asType = RetrunFrequency(assembly, FreVerionEnum.None, GetIsSupportFrequency(chipType));
                }
            }


            Type jsonhelpertType = typeof(JsonHelper);

            var jsonmethodInfo = jsonhelpertType.GetMethod("FromJson");

            var jsongenericMethod = jsonmethodInfo.MakeGenericMethod(asType);

            //ichip  当前IC
            IChipCommon ichip = jsongenericMethod.Invoke(null, new object[] { json }) as IChipCommon;

            // Returns the bare deserialized object. Decode chips, extended data groups, register
            // labels and the main window are only set up by GetChipByJson.
            return ichip;
        }
        #endregion

        #endregion

        ///<summary>
        ///获取IC支持的场频
        ///</summary>
        /// <param name="chipConfig"></param>
        /// <returns></returns>
        public static List<FreVerionEnum> GetFrameByChipName(ChipConfig chipConfig)
        {
            // An unknown code/pro pair returns null rather than an empty list, so callers can tell
            // an unknown chip from one that supports no version.
            if (!IsChipExists(chipConfig.ChipCode, chipConfig.DriverTypePro))
                return null;
            // Checks the four versions in the fixed order 4B, 5A, 4A, VS, and the result keeps
            // that order. Each check loads the chip assembly through IsSupportFreVersion with no
            // tip box.
            List<FreVerionEnum> result = new List<FreVerionEnum>();
            if (IsSupportFreVersion(new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Version_4B, false))
            {
                result.Add(FreVerionEnum.Version_4B);
            }
            if (IsSupportFreVersion(new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Version_5A, false))
            {
                result.Add(FreVerionEnum.Version_5A);
            }
            if (IsSupportFreVersion(new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Version_4A, false))
            {
                result.Add(FreVerionEnum.Version_4A);
            }
            if (IsSupportFreVersion(new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Version_VS, false))
            {
                result.Add(FreVerionEnum.Version_VS);
            }
            return result;
        }

        /// <summary>
        /// 获取当前支持的场频
        /// </summary>
        /// <param name="chipType"></param>
        /// <param name="driverTypePro"></param>
        /// <param name="path"></param>
        /// <param name="tip"></param>
        /// <returns></returns>
        public static List<FreVerionEnum> GetChipAndFrame(ModuleChipType chipType, byte driverTypePro, string path, out string tip)
        {
            // tip stays empty on success. It is the only way mismatch text reaches the caller;
            // nothing is shown here.
            tip = "";
            List<FreVerionEnum> result = GetFrameRateList(chipType.ChipCode, driverTypePro, path);
            // A null or empty package list sets the reselect tip and is returned unchanged.
            if (result == null || !result.Any())
            {
                tip = ModeBase.GetLangStrEx("程序包支持的芯片与灯板中的芯片不匹配，请重新选择", "proNo");
                return result;
            }
            //判断程序包场频，芯片是否支持
            List<FreVerionEnum> inValidItems = new List<FreVerionEnum>();
            List<FreVerionEnum> chipSupprt = new List<FreVerionEnum>();
            // Collects package versions the chip has no plugin type for. They are removed only
            // after the intersection check, so the tip can still list the full package set.
            for (int i = 0; i < result?.Count; i++)
            {
                if (!IsSupportFreVersion(chipType, result[i], false))
                {
                    inValidItems.Add(result[i]);
                }
            }

            //遍历场频
            foreach (FreVerionEnum available in Enum.GetValues(typeof(FreVerionEnum)))
            {
                if (available == FreVerionEnum.None)
                {
                    continue;
                }
                if (IsSupportFreVersion(chipType, available, false))
                {
                    chipSupprt.Add(available);
                }
            }

            //判断是否有交集
            if (!result.Intersect(chipSupprt).Any())
            {
                tip = ModeBase.GetLangStrEx("程序包中的芯片支持的场频为", "proNo2") +
                    string.Join("，", result) + "，" + ModeBase.GetLangStrEx("灯板中的芯片支持场频为", "proNo3") + string.Join("，", chipSupprt) +
                            "，" + ModeBase.GetLangStrEx("无法匹配，请重新选择", "proNo4");
            }
            for (int i = 0; i < inValidItems?.Count; i++)
            {
                result.Remove(inValidItems[i]);
            }

            return result;
        }

        /// <summary>
        /// 是否支持当前场频
        /// </summary>
        /// <param name="chipType"></param>
        /// <param name="freVerionEnum"></param>
        /// <param name="isTip"></param>
        /// <returns></returns>
        public static bool IsSupportFreVersion(string chipType, FreVerionEnum freVerionEnum, bool isTip = true)
        {
            // Resolves and caches the chip assembly as GetChip does, then reports whether any
            // plugin type declares this VsFreqVersion. Passing None returns true whenever the
            // assembly holds any plugin type.
            chipType = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipType);
            var chipdll = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            var path = FileHelper.GetAllFilePath(chipdll).Where(x => x.EndsWith(".dll"));
            if (!path.Any())
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"), ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), MessageBoxButton.OKCancel);
                }
                return false;
            }
            string newVersionPath = path.ToList()[ReturnNewVersionIndex(path.ToArray())];
            byte[] buffer = null;
            Assembly assembly;
            if (!Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(newVersionPath))
            {
                buffer = System.IO.File.ReadAllBytes(newVersionPath);
                assembly = System.Reflection.Assembly.Load(buffer);
                Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath] = assembly;
            }
            else
            {
                assembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath];
            }

            var type = RetrunFrequency(assembly, freVerionEnum, null);
            if (type == null)
            {
                if (isTip)
                {
                    // The tip names the version by its Description text.
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"), string.Format(ModeBase.GetLangStrEx("该芯片不支持场频自适应{0}版本,请在箱体信息界面重新选择场频版本!", "Cabinet_VersionNotMatch"), freVerionEnum.Description()), MessageBoxButton.OK);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 是否存在对应Dll
        /// </summary>
        /// <param name="chipName"></param>
        /// <returns></returns>
        public static bool IsChipExists(string chipName, bool isTip = true)
        {
            LogHelper.WriteLog(new MsgInfo
            {
                Caption = "根据IC DLL检查是否支持该IC"
            });
            // Existence here means at least one .dll in the chip's _Dic folder; the assembly is
            // not loaded or inspected.
            chipName = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipName);
            var chipdll = ConstValue.ChipDllPath + "\\" + chipName + "_Dic";
            var path = FileHelper.GetAllFilePath(chipdll).Where(x => x.EndsWith(".dll"));
            if (!path.Any())
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return false;
            }
            var newVersionPath = path.ToList()[ReturnNewVersionIndex(path.ToArray())];
            if (string.IsNullOrEmpty(newVersionPath))
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        ///     判断芯片是否存在
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        /// <returns></returns>
        public static bool IsChipExists(int driverChipType, byte driverTypePro)
        {
            // Checks against the configured chip list rather than the file system. Group ids are
            // first normalised by ConvertGroupChipId, and both the chip code and the product
            // number must match.
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> allChips = arrayChipMarker.GetChipInfo();

            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out int newDriverChipType, out byte newDriverTypePro);
            return allChips.Exists(item => item.ChipCode == newDriverChipType && item.DriverTypePro == newDriverTypePro);
        }

        #region 芯片分组相关
        /// <summary>
        /// 返回从芯片集合中根据主芯片类型和主芯片pro号从支持芯片列表中获取所有的子芯片配置类
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        /// <returns></returns>
        public static IEnumerable<ChipConfig> GetSubChipsConfigFromMain(int driverChipType, byte driverTypePro)
        {
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> allChips = arrayChipMarker.GetChipInfo();

            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out int newDriverChipType, out byte newDriverTypePro);

            // Matches every config with the converted chip code and a non-zero GroupCode; the
            // converted product number is not used. The query is lazy and runs each time the
            // result is enumerated.
            return allChips.Where(item => item.ChipCode == newDriverChipType && item.GroupCode != 0);
        }

        /// <summary>
        /// 返回从芯片集合中根据子芯片类型和子芯片pro号获取主芯片配置类
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        /// <returns></returns>
        public static ChipConfig GetMainChipConfigFromSubs(int driverChipType, byte driverTypePro)
        {
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> allChips = arrayChipMarker.GetChipInfo();

            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out int newDriverChipType, out byte newDriverTypePro);
            // Returns the first config matching both converted values, or null when none does;
            // GetFrameRateList treats null as an unsupported grouped chip.
            return allChips.Find(item => item.ChipCode == newDriverChipType && item.DriverTypePro == newDriverTypePro);
        }
        #endregion

        /// <summary>
        /// Drops cache entries so the next loader call reads the dll bytes again. Assembly objects
        /// already handed out stay in use, and paths not in the cache are ignored.
        /// </summary>
        public static void ClearDicDll(string[] paths)
        {
            foreach (var item in paths)
            {
                // Collapses each pair of backslash characters into one, so keys match the
                // single-separator form built as ChipDllPath + "\\" + name.
                string path = item.Replace("\\\\", "\\");
                if (Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(path)) Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.Remove(path);
            }
        }
        /// <summary>
        /// Non-generic entry point to JsonHelper.FromJson&lt;T&gt;: t is bound at runtime and the
        /// result is returned as object. For example, t = List&lt;Register&gt; yields a
        /// List&lt;Register&gt;.
        /// </summary>
        public static object GetValueByJson(string json, Type t)
        {
            Type jsonhelpertType = typeof(JsonHelper);

            var jsonmethodInfo = jsonhelpertType.GetMethod("FromJson");

            var jsongenericMethod = jsonmethodInfo.MakeGenericMethod(t);
            return jsongenericMethod.Invoke(null, new object[] { json });
        }

        /// <summary>
        /// Scans the .dll files found under ChipDllPath, loading and caching those not yet cached.
        /// Returns one ChipModel per assembly that carries a ChipAttribute; dlls without the
        /// attribute still stay in the cache.
        /// </summary>
        public static List<ChipModel> GetAllChipAssemblys()
        {
            List<ChipModel> tempchipModels = new List<ChipModel>();
            var allchipPath = FileHelper.GetAllFilePath(ConstValue.ChipDllPath).Where(x => x.EndsWith(".dll")).ToList();

            foreach (var item in allchipPath)
            {
                if (Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(item))
                {
                    GetAssemblyInfo(tempchipModels, item, Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[item]);
                }
                else
                {
                    // A file that is not a valid assembly makes Assembly.Load throw. That is not
                    // caught here, so the scan stops.
                    byte[] buffer = System.IO.File.ReadAllBytes(item);
                    var assembly = System.Reflection.Assembly.Load(buffer);
                    Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[item] = assembly;
                    if (assembly != null)
                    {
                        GetAssemblyInfo(tempchipModels, item, assembly);
                    }
                }


            }
            return tempchipModels;
        }
        public static Window CreateAddFrequency(IChipCommon chipCommon, FrequencyEnum frequencyEnum)
        {

            // AddFrequencyFullName uses the same "<dll>,<type full name>" form as
            // MainFrmDllFullName.
            var addFrequencyFullName = chipCommon.ChipPlugin.AddFrequencyFullName.Split(',');
            var keyvalue = Assembly.LoadFile(ConstValue.BasePath + "\\" + addFrequencyFullName[0]);
            Type type = keyvalue.GetType(addFrequencyFullName[1]);
            var constructors = type.GetConstructors();
            // Invokes the constructor at position 2 of GetConstructors with (frequencyEnum,
            // chipCommon); a type with fewer than three public constructors gives null.
            if (constructors != null && constructors.Length >= 3)
            {
                return constructors[2].Invoke(new object[]
                {
                    frequencyEnum,  chipCommon
                }) as Window;
            }
            return null;
        }
        public static bool GetIsSupportFrequency(string chipType)
        {
            // The chip assembly chooses its IGetIsSupportFrequency implementation through an
            // assembly-level attribute. If the attribute is missing or its name is empty, the
            // name-based default in ChipCommon.dll answers instead.
            chipType = Helper.ChipNameHelper.ChipRealNameToLogicalName(chipType);
            var chipVersionPath = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            var path = FileHelper.GetAllFilePath(chipVersionPath).Where(x => x.EndsWith(".dll"));
            string newVersionPath = path.ToList()[ReturnNewVersionIndex(path.ToArray())];
            // Requires the chip's assembly to be cached already by a loader in this class; the
            // dictionary indexer throws KeyNotFoundException otherwise. A folder with no .dll
            // throws on the list index above.
            Assembly newAssembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[newVersionPath];

            var get = Attribute.GetCustomAttribute(newAssembly, typeof(GetIsSupportFrequencyAttribte)) as GetIsSupportFrequencyAttribte;
            if (get == null || string.IsNullOrEmpty(get.GetIsSupportFrequencyFullName))
            {
                var keyvalue = Assembly.LoadFile(ConstValue.BasePath + "\\ChipCommon.dll");
                var getIsSupportFrequenc = keyvalue.CreateInstance("ChipCommon.Instances.GetIsSupportFrequencyByName") as IGetIsSupportFrequency;
                return getIsSupportFrequenc.GetIsSupportFrequency(chipType);
            }
            else
            {
                // The attribute value has the "<dll>,<type full name>" form; the type is created
                // in a freshly LoadFile'd assembly from BasePath.
                var getIsSupportFrequencyFullName = get.GetIsSupportFrequencyFullName.Split(',');

                var getIsSupportFrequenc = Assembly.LoadFile(ConstValue.BasePath + "\\" + getIsSupportFrequencyFullName[0]).CreateInstance(getIsSupportFrequencyFullName[1]) as IGetIsSupportFrequency;

                return getIsSupportFrequenc.GetIsSupportFrequency(chipType);
            }
        }

        public static bool GetChipIsSupportFrequency(string chipName)
        {
            // Always uses the name-based implementation directly, with no attribute lookup and no
            // assembly load.
            IGetIsSupportFrequency getIsSupportFrequency = new GetIsSupportFrequencyByName();
            return getIsSupportFrequency.GetIsSupportFrequency(chipName);
        }
        public static bool HasImplementInterface(Type classType, Type interfaceType)
        {
            // A null interface type returns false.
            if (interfaceType == null) return false;

            bool requireIsGenericType = interfaceType.IsGenericType;
            bool requireIsEmptyGeneric = interfaceType.ContainsGenericParameters;

            var classInterfaces = classType.GetInterfaces().ToList();
            var findResult = classInterfaces.Where(classInterface =>
            {
                // An open generic interface such as typeof(IEnumerable<>) matches any closed form
                // the class implements, so List<int> passes. A closed or non-generic interface
                // must be implemented exactly, so IEnumerable<string> fails for List<int>.
                if ((requireIsGenericType & requireIsEmptyGeneric))/// 是 泛型类 且 泛型类定义未填充类型
                {
                    if (!classInterface.IsGenericType) return false;
                    return classInterface.GetGenericTypeDefinition() == interfaceType;
                }
                return classInterface == interfaceType;
            })
            .FirstOrDefault(x => x.Name == interfaceType.Name);

            return findResult != null;
        }

        #region private

        public static Type RetrunFrequency(Assembly assembly, FreVerionEnum freVerionEnum, bool? isSupportFrequency)
        {
            // Returns the first attributed type, in GetTypes order, that fits. When
            // isSupportFrequency has a value, only IsSupportFrequency is compared and
            // freVerionEnum is ignored. Otherwise None takes the first attributed type, and any
            // other value needs an equal VsFreqVersion. Returns null if nothing fits.
            Type[] types = assembly.GetTypes();

            foreach (var type in types)
            {
                var tempAttr = Attribute.GetCustomAttribute(type, typeof(ChipPluginAttribute)) as ChipPluginAttribute;

                if (tempAttr != null)
                {
                    if (isSupportFrequency.HasValue)
                    {
                        if (tempAttr.IsSupportFrequency == isSupportFrequency.Value)
                            return type;
                    }
                    else
                    {
                        //屏蔽 frameSpec 判定帧频版本
                        if (freVerionEnum == FreVerionEnum.None)
                            return type;
                        if (tempAttr.VsFreqVersion == freVerionEnum)
                            return type;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 返回最新的场频
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static FreVerionEnum GetLastFrequencyVersion(ModuleChipType chipType)
        {
            // The list order 4B, 5A, 4A, VS defines "last". A chip supporting 4B and 4A returns
            // 4A, and one supporting all four returns VS; if none is supported, the result falls
            // back to 4B.
            List<FreVerionEnum> allFreVerionEnums = new List<FreVerionEnum>() { FreVerionEnum.Version_4B, FreVerionEnum.Version_5A, FreVerionEnum.Version_4A, FreVerionEnum.Version_VS };
            List<FreVerionEnum> upFreVerionEnums = new List<FreVerionEnum>();
            for (int i = 0; i < allFreVerionEnums?.Count; i++)
            {
                if (IsSupportFreVersion(chipType, allFreVerionEnums[i], false))
                {
                    upFreVerionEnums.Add(allFreVerionEnums[i]);
                }
            }
            if (upFreVerionEnums.Count > 0)
            {
                return upFreVerionEnums[upFreVerionEnums.Count - 1];
            }
            else
                return FreVerionEnum.Version_4B;
        }
        /// <summary>
        /// 从ini包中获取到对应的场频版本
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        private static FreVerionEnum GetFrequeencyVersionFromJson(Nova.DMLayer.Object.ScanBoard.ReceiverCard receiverCard)
        {
            // No receiver card or an empty ChipList gives None, which GetChipByJson treats as
            // "match on IsVsFreqMode".
            if (receiverCard == null || receiverCard.ChipList == null || receiverCard.ChipList.Count <= 0)
            {
                return FreVerionEnum.None;
            }

            try
            {
                //从json中获取 VsFreqVersion，从而得到场频版本
                JObject dataSetting = (JObject)JsonConvert.DeserializeObject(receiverCard.ChipList[0].ToString());
                float matchedVsFreqVersion = 0;
                // A missing VsFreqVersion leaves 0 and gives None; a non-numeric value makes
                // float.Parse throw, which also ends in None through the catch.
                foreach (JToken item in dataSetting.Children())
                {
                    JProperty dataProperty = (JProperty)item;
                    if (dataProperty.Name == "VsFreqVersion")
                    {
                        matchedVsFreqVersion = float.Parse(dataProperty.Value.ToString());
                    }
                }

                // Version numbers map 1 → 4B, 2 → 5A, 2.1 → VS and 3 → 4A, and any other number,
                // such as 1.5, gives None. Comparing with 2.1f works because parsing "2.1" to
                // float produces exactly that float.
                if (matchedVsFreqVersion == 1) return FreVerionEnum.Version_4B;
                if (matchedVsFreqVersion == 2) return FreVerionEnum.Version_5A;
                if (matchedVsFreqVersion == 2.1f) return FreVerionEnum.Version_VS;
                if (matchedVsFreqVersion == 3) return FreVerionEnum.Version_4A;

                return FreVerionEnum.None;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = nameof(ChipFactoryHelper),
                    Content = $"{nameof(GetFrequeencyVersionFromJson)} Exception={ex.Message}",
                    ErrLevel = ErrLevel.Exception
                });
                return FreVerionEnum.None;
            }
        }

        /// <summary>
        /// Copies data from a previously loaded chip object into a newly deserialized one. chipOld
        /// is read only through reflection and its JSON form, so its concrete type does not need to
        /// be known here.
        /// </summary>
        private static void ChipToChipList(IChipCommon chipCommon, object chipOld)
        {
            try
            {
                // With no old chip, nothing is copied and the shared IChip and receiver-card Chip
                // are left as they are.
                if (chipOld == null) return;
                // Only properties carrying an attribute whose type name is DataTypeAttribute are
                // considered. The match is by name, so the attribute's namespace does not matter.
                var oldProperty = chipOld.GetType().GetProperties().Where(x =>
                {
                    var attributes = x.GetCustomAttributes();
                    foreach (var item in attributes)
                    {
                        if (item.GetType().Name == "DataTypeAttribute")
                            return true;
                        return false;
                    }
                    return false;
                });
                foreach (PropertyInfo property in oldProperty)
                {
                    // Any such property whose name contains "CardParam" is copied into the new
                    // chip's property named exactly CardParam. The copy is a JSON round trip into
                    // that property's list type; the Activator call needs a parameterless
                    // constructor and only supplies the runtime type.
                    if (property.Name.Contains("CardParam"))
                    {
                        PropertyInfo item = chipCommon.GetType().GetProperty("CardParam");
                        if (item != null)
                        {
                            IList value = (IList)property.GetValue(chipOld);
                            IList showList = (IList)System.Activator.CreateInstance(item.PropertyType);
                            showList = (IList)GetValueByJson(JsonHelper.ToJson(value), showList.GetType());
                            item.SetValue(chipCommon, showList);
                        }
                    }
                }
                // Register data comes from the old chip's JSON: each entry's RealRegisters array
                // becomes one RegisterModel, and entries without it or with an empty array are
                // skipped. A missing Register member makes the Children call throw, which lands in
                // the catch.
                JObject jo = JObject.Parse(JsonHelper.ToJson(chipOld));

                List<RegisterModel> registerModels = new List<RegisterModel>();
                foreach (JToken item in jo["Register"].Children())
                {
                    string json = ((JProperty)item["RealRegisters"]?.Parent)?.Value.ToString();
                    if (string.IsNullOrEmpty(json)) continue;
                    List<Register> value = JsonHelper.FromJson<List<Register>>(json);
                    if (value == null || value.Count <= 0) continue;
                    registerModels.Add(new RegisterModel() { Registers = value });
                }
                // The new chip's Register is replaced only when at least one register list was
                // found.
                if (registerModels.Count > 0 && chipCommon != null)
                {
                    chipCommon.Register = registerModels;
                }
                // Clearing both shared references means an old chip is copied from only once. An
                // exception earlier in the method skips this, so they stay set.
                Nova.DMLayer.Object.CommonConstValue.Instance.IChip = null;
                Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.Chip = null;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(nameof(ChipFactoryHelper), "ChipToChipList Exception=" + ex.ToString());
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = nameof(ChipFactoryHelper),
                    Content = "ChipToChipList Exception=" + ex.Message,
                    ErrLevel = ErrLevel.Exception
                });
            }
        }
        private static List<FreVerionEnum> GetFrameRateList(int chipId, byte driverTypePro, string path)
        {
            /*
            1. 将Ini文件序列化成类对象; 
            2. 如果类对象中不包含ChipSupports节点，则跳回旧版本方式
            3. 如果ChipType不是驱动IC，继续往下遍历再序列化新的文件
            4. 得到 对应IC支持的场频
            */
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // GetJsonFile opens with OpenOrCreate, so a missing file is created empty and read as
            // an empty string.
            var iniConvertModel = JsonHelper.FromJson<ScanCardIni>(GetJsonFile(path));
            if (iniConvertModel == null)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = nameof(ChipFactoryHelper),
                    Content = "GetFrameRateList 获取的Ini为null",
                    ErrLevel = ErrLevel.Exception
                });
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("获取帧频版本支持失败", "GetFrameVerFailTip"));
                return null;
            }
            // With no functions section, all four versions are assumed.
            if (iniConvertModel.functions == null)
            {
                return new List<FreVerionEnum>() { FreVerionEnum.Version_4B, FreVerionEnum.Version_5A, FreVerionEnum.Version_4A, FreVerionEnum.Version_VS };
            }
            else if (iniConvertModel.ChipSupports == null || iniConvertModel.ChipSupports.Count < 1)
            {
                // With no ChipSupports, versions come from the function bits alone.
                return GetFrameByFunction(iniConvertModel.functions);
            }
            else
            {
                //如果品牌包带驱动IC，取出驱动IC的编码
                List<FreVerionEnum> result = GetFrameByFunction(iniConvertModel.functions);

                List<FreVerionEnum> chipSupports = new List<FreVerionEnum>();
                // 如果是一套箱体线 用的是775和799  ini同样适用 但是需要进行驱动ic的处理
                #region 主芯片获取 因为断电的时候管理端会传主备芯片编号 如775  6512 读取ini时应取ini中ChipSupport下的ChipCode为0004的芯片

                IniChipInfo chipInfo = null;
                // A non-zero product number marks a grouped chip. Its main config is looked up,
                // and the config's GroupCode is compared with ChipSupports codes, which are hex
                // strings; for example, "0004" parses to 4 and matches GroupCode 4. Only entries
                // with ChipType 0 are considered.
                if (driverTypePro > 0)
                {
                    ChipConfig chipConfig = GetMainChipConfigFromSubs(chipId, driverTypePro);
                    // An unknown grouped chip is logged and returns null, which GetChipAndFrame
                    // reports as a package/chip mismatch.
                    if (chipConfig == null)
                    {
                        LogHelper.WriteLog(new MsgInfo
                        {
                            Content = "导入灯板为分组管理芯片，箱体工具暂未支持"
                        });
                        return null;
                    }
                    chipInfo = iniConvertModel.ChipSupports.Find(c => (c.ChipType == 0 && Convert.ToInt32(c.ChipCode, 16) == chipConfig.GroupCode));
                }

                // Falls back to matching the plain chip id, so chipId 26 matches ChipCode "1A".
                if (chipInfo == null)
                {
                    chipInfo = iniConvertModel.ChipSupports.Find(c => (c.ChipType == 0 && Convert.ToInt32(c.ChipCode, 16) == chipId));
                }



                #endregion
                // A matched entry replaces the function-bit result entirely. Its FieldFreqAdaps
                // keys map V1.0 → 4B, V2.0 → 5A, V3.0 → 4A and V2.1 → VS; false values and unknown
                // keys are ignored, so an entry with every flag false gives an empty list.
                if (chipInfo != null)
                {
                    //当前判断的芯片类型，与场频有没有关联关系
                    foreach (var kvp in chipInfo.FieldFreqAdaps)
                    {
                        if (kvp.Key == "V1.0" && kvp.Value == true)
                        {
                            chipSupports.Add(FreVerionEnum.Version_4B);
                        }
                        else if (kvp.Key == "V2.0" && kvp.Value == true)
                        {
                            chipSupports.Add(FreVerionEnum.Version_5A);
                        }
                        else if (kvp.Key == "V3.0" && kvp.Value == true)
                        {
                            chipSupports.Add(FreVerionEnum.Version_4A);
                        }
                        else if (kvp.Key == "V2.1" && kvp.Value == true)
                        {
                            chipSupports.Add(FreVerionEnum.Version_VS);
                        }
                    }

                    result = chipSupports;
                }
                else  ////韩国用775品牌包，芯片对应母料号8179
                {

                    // Without a direct match, every ChipType 0 entry whose code equals a GroupCode
                    // among this chip's sub-chips is collected, and their enabled versions are
                    // combined. Distinct keeps one of each key, so two sub-chips both enabling
                    // V2.0 add 5A once.
                    var subChips = GetSubChipsConfigFromMain(chipId, driverTypePro);
                    var chipsWithDriver = iniConvertModel.ChipSupports.Where(c => (c.ChipType == 0 && subChips.Any(aa => aa.GroupCode == Convert.ToInt32(c.ChipCode, 16))));

                    string[] frequencies = { "V1.0", "V2.0", "V3.0", "V2.1" };


                    var supportedFrequencies = chipsWithDriver
                        .SelectMany(sm => sm.FieldFreqAdaps)
                        .Where(w => frequencies.Contains(w.Key) && w.Value)
                        .Select(s => s.Key)
                        .Distinct();
                    foreach (var itm in supportedFrequencies)
                    {
                        switch (itm)
                        {
                            case "V1.0":
                                chipSupports.Add(FreVerionEnum.Version_4B);
                                break;
                            case "V2.0":
                                chipSupports.Add(FreVerionEnum.Version_5A);
                                break;
                            case "V3.0":
                                chipSupports.Add(FreVerionEnum.Version_4A);
                                break;
                            case "V2.1":
                                chipSupports.Add(FreVerionEnum.Version_VS);
                                break;
                        }
                    }
                    // This also replaces the function-bit result, so when no sub-chip entry
                    // matches, the list is empty rather than null.
                    result = chipSupports;
                }

                return result;
            }
        }
        private static List<FreVerionEnum> GetFrameByFunction(List<Function> functions)
        {
            // 4B is always present, even with no functions. 5A and 4A each need one function
            // entry, found by its Byte string and Bit, to be present and enabled.
            List<FreVerionEnum> freVerionEnums = new List<FreVerionEnum>();
            freVerionEnums.Add(FreVerionEnum.Version_4B);
            if (functions?.Count > 0)
            {
                var version4AFunction = functions.Find(c => c.Byte == "0x02000228" && c.Bit == 4);
                var version5AFunction = functions.Find(c => c.Byte == "0x02000227" && c.Bit == 7);
                //是否有SMT功能
                bool supportSMT = ConstFunctionList.Instance.IsSupportScanCbb || ConstFunctionList.Instance.IsSupportScanP615;
                if (version5AFunction != null ? version5AFunction.Enable : false)
                {
                    freVerionEnums.Add(FreVerionEnum.Version_5A);
                }
                if (version4AFunction != null ? version4AFunction.Enable : false)
                {
                    freVerionEnums.Add(FreVerionEnum.Version_4A);
                }
                if (supportSMT)
                {
                    freVerionEnums.Add(FreVerionEnum.Version_VS);
                }
            }
            return freVerionEnums;
        }
        private static string GetJsonFile(string filePath)
        {
            string json = string.Empty;
            // ReadWrite sharing lets the file be read while another handle has it open for
            // writing. The text is decoded as UTF-8, and both using blocks close the stream.
            using (FileStream stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            using (StreamReader str = new StreamReader(stream, Encoding.UTF8))
                json = str.ReadToEnd();
            return json;
        }
        private static void GetAssemblyInfo(List<ChipModel> tempchipModels, string item, Assembly assembly)
        {
            try
            {
                // Reads the assembly-level ChipAttribute; assemblies without it are skipped
                // silently. An exception here is logged and swallowed, so one bad dll does not
                // stop GetAllChipAssemblys.
                var att = Attribute.GetCustomAttribute(assembly, typeof(ChipAttribute)) as ChipAttribute;

                if (att != null)
                {
                    var chipModel = new ChipModel()
                    {
                        ChipName = att.ChipName,
                        ChipType = ModeBase.GetLangStrEx(att.ChipType.Description(), att.ChipType.Description()),
                        ChipCompany = ModeBase.GetLangStrEx(att.ChipFactory.Description(), att.ChipFactory.Description()),
                        ChipVersion = att.ChipVersion,
                        ChipUpdateTime = att.ChipCreateDateTime,
                        ChipDesc = att.ChipDesc,
                        FullName = item
                    };
                    if (chipModel != null)
                    {
                        tempchipModels.Add(chipModel);
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = nameof(ChipFactoryHelper),
                    Content = "GetAssemblyInfo Exception =" + ex.Message,
                    ErrLevel = ErrLevel.Exception
                });
            }
        }
        private static int RetrurnIndexByVersion(string[] paths, string version)
        {
            return 0;
        }

        private static int ReturnNewVersionIndex(string[] paths)
        {
            return 0;
        }

        private static void UpdateChipBPDataGroupExtend(IChipCommon chipCommon, FreVerionEnum freVerionEnum)
        {
            if (chipCommon == null) return;
            List<object> chipBPDataGroupExtends = new List<object>();
            // 5A keeps its extended data in the single BPDataGroupExtendV3 object. Existing data
            // is rebuilt from its JSON for 5A, or a default is created, and the per-frequency list
            // is cleared.
            if (freVerionEnum == FreVerionEnum.Version_5A)
            {
                if (chipCommon.BPDataGroupExtendV3 != null)
                {
                    chipCommon.BPDataGroupExtendV3 = ChipBPExtendHelper.GeChipDataGroupExtendByJson(JsonHelper.ToJson(chipCommon.BPDataGroupExtendV3), FreVerionEnum.Version_5A);
                }
                else
                {
                    chipCommon.BPDataGroupExtendV3 = ChipBPExtendHelper.GeChipDataGroupExtend(FreVerionEnum.Version_5A);
                }
                chipCommon.BPDataGroupExtend = null;
            }
            else
            {
                // Other versions use the list. Existing items are each rebuilt for the given
                // version, and failures are dropped.
                if (chipCommon.BPDataGroupExtend?.Count > 0)
                {
                    foreach (var item in chipCommon.BPDataGroupExtend)
                    {
                        var dataGroupExtend = ChipBPExtendHelper.GeChipDataGroupExtendByJson(JsonHelper.ToJson(item), freVerionEnum);
                        if (dataGroupExtend != null)
                        {
                            chipBPDataGroupExtends.Add(dataGroupExtend);
                        }
                    }
                    chipCommon.BPDataGroupExtend = chipBPDataGroupExtends;
                }
                else
                {
                    // With a null or empty list, one default is created per FrequencyDefaults
                    // entry, so two defaults give two items.
                    foreach (var item in chipCommon.FrequencyDefaults)
                    {
                        var dataGroupExtend = ChipBPExtendHelper.GeChipDataGroupExtend(freVerionEnum);
                        if (dataGroupExtend != null)
                        {
                            chipBPDataGroupExtends.Add(dataGroupExtend);
                        }
                    }

                    chipCommon.BPDataGroupExtend = chipBPDataGroupExtends;
                }

                // Cleared so that only one of the two extended-data forms is set at a time.
                chipCommon.BPDataGroupExtendV3 = null;
            }
        }
        #endregion
    }
}
