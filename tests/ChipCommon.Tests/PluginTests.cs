/*
 * Loads the sample decode-chip and extension plug-ins from the Resource folders. It checks how the
 * factory helpers pick a type by chip name, frame version or frame-rate flag, and how they rebuild
 * instances from JSON. Every loaded assembly is cached in the static
 * CommonConstValue.loadedAssemblies dictionary, keyed by file path and shared by all tests. The
 * helpers here therefore find entries by path suffix, and some tests call GetAllChipAssemblys
 * first to fill the cache. The remaining tests cover clearing that cache, JSON values, interface
 * matching and running a chip's script.
 */
using ChipCommon.Factory;
using ChipCommon.Instances;
using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Plug-ins loaded from the Resource folders as the host lays them out (see the test project): the sample
    /// decode chip under CodeChipLib\Chip_ICN2013 and as chip Chip_ICND2055, the sample extensions under
    /// BPDataGroupExtend and as chip Chip_MY9868A.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// This is the extension assembly as the tests reference it, passed straight to the
        /// type-choosing helpers rather than loaded from disk.
        /// </summary>
        private static Assembly ExtendAssembly
        {
            get { return typeof(SampleExtendPlugin.DataGroupExtendV1).Assembly; }
        }

        /// <summary>
        /// Plug-in members are read by reflection because the tests see the chips only through
        /// their interfaces. A missing property makes GetProperty return null and GetValue then
        /// throws.
        /// </summary>
        private static object Property(object value, string name)
        {
            return value.GetType().GetProperty(name).GetValue(value);
        }

        /// <summary>
        /// Single throws unless exactly one cached path ends with the suffix, so each use also
        /// asserts that one matching assembly is cached.
        /// </summary>
        private static string LoadedPath(string end)
        {
            return CommonConstValue.loadedAssemblies.Keys.Single(path => path.EndsWith(end));
        }

        [Fact]
        public void DecodeChipIsMadeFromTheDllOfItsFolder()
        {
            IDecodeChipCommon chip = CodeChipFactoryHelper.GetDecodeChip("Chip_ICN2013");

            Assert.Equal("SamplePlugin.SampleDecodeChip", chip.GetType().FullName);
            // 16 is the sample chip's RowCount when no JSON sets it.
            Assert.Equal(16, Property(chip, "RowCount"));
        }

        [Fact]
        public void DecodeChipIsRebuiltFromJsonOutOfACachedAssembly()
        {
            IDecodeChipCommon chip = CodeChipFactoryHelper.GetChipByJson("{\"RowCount\":32}", "Chip_ICN2013");

            Assert.Equal(32, Property(chip, "RowCount"));
            // The type comes from the cached assembly of that folder's DLL, and an empty JSON
            // object still yields the same type.
            Assert.Same(chip.GetType().Assembly, CommonConstValue.loadedAssemblies[LoadedPath("CodeChipLib/Chip_ICN2013/SamplePlugin.dll")]);
            Assert.Same(chip.GetType(), CodeChipFactoryHelper.GetChipByJson("{}", "Chip_ICN2013").GetType());
        }

        [Fact]
        public void MissingDecodeChipGivesNullAndALogLine()
        {
            // Workspace.StandardError captures what the helpers write while the action runs; both
            // unknown-chip calls return null instead of throwing.
            string log = Workspace.StandardError(() =>
            {
                Assert.Null(CodeChipFactoryHelper.GetDecodeChip("Chip_None"));
                Assert.Null(CodeChipFactoryHelper.GetChipByJson("{}", "Chip_None"));
            });

            Assert.Contains("GetDecodeChip Exception", log);
            Assert.Contains("GetChipByJson Exception", log);
        }

        [Fact]
        public void ExtensionTypeIsChosenByItsFrameVersion()
        {
            // Version_5A gives the V2 type, Default1920Hz the V1 type, and Version_VS no instance
            // at all.
            Assert.Equal("DataGroupExtendV2", ChipBPExtendHelper.GeChipDataGroupExtend(FreVerionEnum.Version_5A).GetType().Name);
            Assert.Equal("DataGroupExtendV1", ChipBPExtendHelper.GeChipDataGroupExtend(FreVerionEnum.Default1920Hz).GetType().Name);
            Assert.Null(ChipBPExtendHelper.GeChipDataGroupExtend(FreVerionEnum.Version_VS));
        }

        [Fact]
        public void ExtensionIsRebuiltFromJsonOutOfACachedAssembly()
        {
            IBPDataGroupExtend extend = ChipBPExtendHelper.GeChipDataGroupExtendByJson("{\"Enable\":true,\"Data\":[1,2,3]}", FreVerionEnum.Version_4B);

            Assert.Equal("DataGroupExtendV1", extend.GetType().Name);
            // Both JSON values come back through GetSendData as one tuple, so Enable and Data were
            // both set.
            Assert.Equal(Tuple.Create(true, 1, 2, 3), extend.GetSendData());
            Assert.Same(extend.GetType().Assembly, CommonConstValue.loadedAssemblies[LoadedPath("BPDataGroupExtend/SampleExtendPlugin.dll")]);
            // Version_4A gives null even when JSON is supplied.
            Assert.Null(ChipBPExtendHelper.GeChipDataGroupExtendByJson("{}", FreVerionEnum.Version_4A));
        }

        [Fact]
        public void PluginTypeIsChosenByVersionOrByFrameRateSupport()
        {
            // Without a version the extension helper picks V1, and the decode helper picks the
            // sample chip type.
            Assert.Equal("DataGroupExtendV1", ChipBPExtendHelper.RetrunFrequency(ExtendAssembly).Name);
            Assert.Equal("DataGroupExtendV2", ChipBPExtendHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.Version_5A).Name);
            Assert.Equal("SampleDecodeChip", CodeChipFactoryHelper.RetrunFrequency(typeof(SamplePlugin.SampleDecodeChip).Assembly).Name);

            // With a null flag the version decides: 5A gives V2, None gives V1, and VS gives
            // nothing. A flag overrides the version: false gives V2 even for 4B, and true gives V1
            // even for 5A.
            Assert.Equal("DataGroupExtendV2", ChipFactoryHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.Version_5A, null).Name);
            Assert.Equal("DataGroupExtendV1", ChipFactoryHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.None, null).Name);
            Assert.Null(ChipFactoryHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.Version_VS, null));
            Assert.Equal("DataGroupExtendV2", ChipFactoryHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.Version_4B, false).Name);
            Assert.Equal("DataGroupExtendV1", ChipFactoryHelper.RetrunFrequency(ExtendAssembly, FreVerionEnum.Version_5A, true).Name);
        }

        [Fact]
        public void ChipAssembliesAreTheDllsWithTheChipAttribute()
        {
            // Only the decode plug-in carries the chip attribute, so exactly one entry comes back,
            // with its attribute fields in the order asserted.
            var chip = Assert.Single(ChipFactoryHelper.GetAllChipAssemblys());

            Assert.Equal(new[] { "Chip_ICN2013", "Lib_decodingChip", "Factory_CHIPONE", "1.0.0", "Sample decode chip", "2026-12-14" },
                new[] { chip.ChipName, chip.ChipType, chip.ChipCompany, chip.ChipVersion, chip.ChipDesc, chip.ChipUpdateTime });
            // FullName is the cached path of the copy under Chip_ICND2055_Dic, and the same scan
            // also cached the extension DLL under Chip_MY9868A_Dic.
            Assert.Equal(LoadedPath("Chip_ICND2055_Dic/SamplePlugin.dll"), chip.FullName);
            Assert.NotNull(LoadedPath("Chip_MY9868A_Dic/SampleExtendPlugin.dll"));
        }

        [Fact]
        public void ChipFoldersAreFoundUnderTheirLogicalNames()
        {
            // Both logical names are found. An unknown name logs the not-found text only when the
            // second argument keeps its default.
            Assert.True(ChipFactoryHelper.IsChipExists("Chip_FM6565"));
            Assert.True(ChipFactoryHelper.IsChipExists("Chip_MY9868A"));
            Assert.Contains("芯片不存在", Workspace.StandardError(() => Assert.False(ChipFactoryHelper.IsChipExists("Chip_None"))));
            Assert.DoesNotContain("芯片不存在", Workspace.StandardError(() => Assert.False(ChipFactoryHelper.IsChipExists("Chip_None", false))));
        }

        [Fact]
        public void FrameRateSupportComesFromThePluginOrElseByName()
        {
            // Loads and caches the plug-ins so that the support queries below can consult them.
            ChipFactoryHelper.GetAllChipAssemblys();

            // The extension plug-in names its own answer, no; by name Chip_MY9868A would support it.
            Assert.False(ChipFactoryHelper.GetIsSupportFrequency("Chip_MY9868A"));
            // The decode plug-in names none, so ChipCommon.dll answers by the logical name Chip_ICND2055.
            Assert.True(ChipFactoryHelper.GetIsSupportFrequency("Chip_ICN2065"));
        }

        [Fact]
        public void ClearedAssembliesAreForgotten()
        {
            ChipFactoryHelper.GetAllChipAssemblys();
            string path = LoadedPath("Chip_ICND2055_Dic/SamplePlugin.dll");
            // A second key is added by hand so that one call has two entries to remove.
            CommonConstValue.loadedAssemblies[@"C:\Chips\A.dll"] = ExtendAssembly;

            // The second path is written with doubled backslashes, yet it still removes the key
            // stored with single ones, so removal does not rely on an exact string match.
            ChipFactoryHelper.ClearDicDll(new[] { path, @"C:\\Chips\\A.dll" });

            Assert.False(CommonConstValue.loadedAssemblies.ContainsKey(path));
            Assert.False(CommonConstValue.loadedAssemblies.ContainsKey(@"C:\Chips\A.dll"));
        }

        [Fact]
        public void ValuesComeFromJsonAndInterfacesMatchOpenOrClosed()
        {
            // GetValueByJson deserializes into the runtime type it is given, here a List<int>.
            Assert.Equal(new List<int> { 1, 2 }, (List<int>)ChipFactoryHelper.GetValueByJson("[1,2]", typeof(List<int>)));

            // An open generic interface matches through any closed form of it, and a closed one
            // only with the same type argument. A non-generic interface matches as usual, and null
            // never matches.
            Assert.True(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), typeof(IList<>)));
            Assert.True(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), typeof(IList<int>)));
            Assert.False(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), typeof(IList<string>)));
            Assert.True(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), typeof(IEnumerable)));
            Assert.False(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), typeof(IDisposable)));
            Assert.False(ChipFactoryHelper.HasImplementInterface(typeof(List<int>), null));
        }

        [Fact]
        public void ScriptCapabilityRunsTheChipsFunction()
        {
            // The script file goes into the chip's own folder under ChipLib and is named after the
            // chip.
            File.WriteAllText(Path.Combine(Workspace.BaseDirectory, "Resource", "ChipLib", "Chip_MY9868A_Dic", "Chip_MY9868A.js"),
                "function scanCount(rows, groups) { return rows * groups; }");

            object result = new UpdateCapabilityByJS().UpdateCapability<int>(ModuleChipType.Chip_MY9868A, "scanCount", new object[] { 16, 2 });

            // The result is the boxed double 32.0, that is 16 × 2, even though the call names int;
            // Assert.Equal on object compares the boxed values.
            Assert.Equal(32.0, result);
        }
    }
}
