/*
 * Finds and builds a chip data-group extension from a plugin DLL. Both factory methods take the
 * first .dll under ConstValue.BPDataGroupExtendDllPath, pick a type marked with
 * ChipPluginAttribute through RetrunFrequency, and turn it into an IBPDataGroupExtend. One loads
 * the file by path and creates the instance through its parameterless constructor. The other loads
 * the file's bytes once, keeps that assembly in the shared CommonConstValue.loadedAssemblies cache
 * keyed by file path, and fills the instance from JSON. Either factory method logs any exception
 * and returns null.
 */
using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.ProductPlatform.Common.Helper;
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
namespace ChipCommon.Factory
{
    /// <summary>
    /// 驱动芯片扩展插件
    /// </summary>
    public static class ChipBPExtendHelper
    {
        /// <summary>
        /// 获取对应的Chip驱动
        /// </summary>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static IBPDataGroupExtend GeChipDataGroupExtend(FreVerionEnum freVerionEnum)
        {
            try
            {
                string path = ConstValue.BPDataGroupExtendDllPath;
                var files = FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
                // Only the first DLL found is used. An empty folder makes [0] throw, which the
                // catch below logs before returning null.
                var fileStr = files.ToList()[0];
                Assembly ass = Assembly.LoadFrom(fileStr);
                Type type = RetrunFrequency(ass, freVerionEnum);
                if (null == type)
                {
                    return null;
                }
                // A null from the as-cast means the created object does not implement
                // IBPDataGroupExtend.
                return ass.CreateInstance(type.FullName) as IBPDataGroupExtend;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CodeChipFactoryHelper",
                    Content = "GetDecodeChip Exception =" + ex.Message,
                    ErrLevel = ErrLevel.Error
                });
            }
            return null;
        }

        /// <summary>
        /// 获取对应的Chip驱动
        /// </summary>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static IBPDataGroupExtend GeChipDataGroupExtendByJson(string json, FreVerionEnum freVerionEnum)
        {
            try
            {
                string path = ConstValue.BPDataGroupExtendDllPath;
                var files = FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
                var fileStr = files.ToList()[0];
                // Assembly.Load(byte[]) yields a new assembly on every call. The cache keyed by
                // path keeps later calls for the same file on one loaded copy.
                if (!CommonConstValue.loadedAssemblies.ContainsKey(fileStr))
                {
                    var dllBytes = File.ReadAllBytes(fileStr);
                    var pluginAssembly = Assembly.Load(dllBytes);
                    CommonConstValue.loadedAssemblies[fileStr] = pluginAssembly;
                }
                Assembly ass = CommonConstValue.loadedAssemblies[fileStr];
                Type type = RetrunFrequency(ass, freVerionEnum);
                if (null == type)
                {
                    return null;
                }
                Type jsonHelperType = typeof(JsonHelper);
                // The concrete type is only known at run time, so FromJson is closed over it by
                // reflection. The static method is then invoked with a null target and the JSON
                // string as its only argument.
                MethodInfo fromJsonMethod = jsonHelperType.GetMethod("FromJson");
                MethodInfo fromJsonMethodGeneric = fromJsonMethod.MakeGenericMethod(type);
                return fromJsonMethodGeneric.Invoke(null, new object[] { json }) as IBPDataGroupExtend;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CodeChipFactoryHelper",
                    Content = "GetChipByJson Exception =" + ex.Message,
                    ErrLevel = ErrLevel.Error
                });
            }
            return null;
        }

        /// <summary>
        /// 返回频率
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static Type RetrunFrequency(Assembly assembly)
        {
            // Returns the first type, in GetTypes order, that carries ChipPluginAttribute, or null
            // if none does.
            Type[] types = assembly.GetTypes();
            foreach (var item in types)
            {
                Attribute attr1 = item.GetCustomAttribute(typeof(ChipPluginAttribute));
                if (attr1 is ChipPluginAttribute)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 返回频率
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static Type RetrunFrequency(Assembly assembly, FreVerionEnum freVerionEnum)
        {
            Type[] types = assembly.GetTypes();
            foreach (var item in types)
            {
                Attribute attr1 = item.GetCustomAttribute(typeof(ChipPluginAttribute));
                if (attr1 is ChipPluginAttribute chipPluginAttribute)
                {
                    // Default1920Hz matches any tagged type, so the first one found wins. Any
                    // other value needs an equal VsFreqVersion. For example, asking for
                    // Default1920Hz returns the first tagged type even if its VsFreqVersion holds
                    // some other value.
                    if (freVerionEnum == FreVerionEnum.Default1920Hz)
                        return item;
                    if (chipPluginAttribute.VsFreqVersion == freVerionEnum)
                        return item;
                }
            }
            return null;
        }
    }
}
