/*
 * Loads a decoding-chip plugin DLL from the folder named after the chip under
 * ConstValue.CodeChipDllPath and returns it as IDecodeChipCommon. GetDecodeChip makes a new
 * instance with the default constructor, while GetChipByJson deserializes one from JSON and caches
 * each loaded assembly by path in CommonConstValue.loadedAssemblies. Both pick the type through
 * RetrunFrequency and return null after logging any exception.
 */
using Common.Log;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.Linq;
using System.Reflection;
using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using Nova.ProductPlatform.Common.Helper;

namespace ChipCommon.Factory
{
    /// <summary>
    /// 译码工厂助手类
    /// </summary>
    public class CodeChipFactoryHelper
    {
        /// <summary>
        /// 根据dll加载对应的译码
        /// </summary>
        /// <param name="codeChipName">译码dll名称</param>
        /// <returns></returns>
        public static IDecodeChipCommon GetDecodeChip(string codeChipName)
        {
            try
            {
                string rootPath = $"{ConstValue.CodeChipDllPath}\\{codeChipName}";
                var pathList = FileHelper.GetAllFilePath(rootPath).Where(x => x.EndsWith(".dll"));
                // The first path ending in ".dll" (case-sensitive) in FileHelper's order is used;
                // with none, [0] throws and the catch returns null.
                string dllPath = pathList.ToList()[0];
                //获得译码IC程序集
                var chipAssembly = System.Reflection.Assembly.LoadFrom(dllPath);
                //获得译码IC类型
                var chipType = RetrunFrequency(chipAssembly);
                if (chipType == null)
                    return null;
                // The as cast yields null instead of throwing when the type does not implement
                // IDecodeChipCommon.
                return chipAssembly.CreateInstance(chipType.FullName) as IDecodeChipCommon;
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "CodeChipFactoryHelper", Content = "GetDecodeChip Exception =" + ex.Message });
                return null;
            }
        }

        /// <summary>
        /// 根据json加载对应的译码
        /// </summary>
        /// <param name="json">json串</param>
        /// <param name="codeChipName">译码名称</param>
        /// <returns></returns>
        public static IDecodeChipCommon GetChipByJson(string json, string codeChipName)
        {
            try
            {
                string rootPath = $"{ConstValue.CodeChipDllPath}\\{codeChipName}";
                var pathList = FileHelper.GetAllFilePath(rootPath).Where(x => x.EndsWith(".dll"));
                string dllPath = pathList.ToList()[0];
                // Assembly.Load(bytes) makes a new assembly on each call, so the cache keeps one
                // per path and later calls reuse its types.
                if (!CommonConstValue.loadedAssemblies.ContainsKey(dllPath))
                {
                    var bytes = System.IO.File.ReadAllBytes(dllPath);
                    var workAssembly = System.Reflection.Assembly.Load(bytes);
                    CommonConstValue.loadedAssemblies[dllPath] = workAssembly;
                }
                //获得译码IC程序集
                var chipAssembly = CommonConstValue.loadedAssemblies[dllPath];
                //获得译码IC类型
                var chipType = RetrunFrequency(chipAssembly);
                if (chipType == null)
                    return null;
                var type = typeof(Nova.ProductPlatform.Common.Helper.JsonHelper);
                var fromJsonMethod = type.GetMethod("FromJson");
                // FromJson<T> is closed over the plugin type found at run time and invoked as a
                // static method with the JSON as its one argument.
                var genericMethod = fromJsonMethod.MakeGenericMethod(chipType);
                return genericMethod.Invoke(null, new object[] { json }) as IDecodeChipCommon;
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "CodeChipFactoryHelper", Content = "GetChipByJson Exception =" + ex.Message });
                return null;
            }
        }

        /// <summary>
        /// 返回类型
        /// </summary>
        /// <param name="assembly">程序集</param>
        /// <returns></returns>
        public static Type RetrunFrequency(System.Reflection.Assembly assembly)
        {
            // Returns the first type in GetTypes order that carries ChipPluginAttribute, or null;
            // a type that can't load makes GetTypes throw, which both callers catch.
            Type[] assemblyTypes = assembly.GetTypes();
            foreach (var type in assemblyTypes)
            {
                var attrs = type.GetCustomAttribute(typeof(ChipPluginAttribute)) as ChipPluginAttribute;
                if (attrs != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
