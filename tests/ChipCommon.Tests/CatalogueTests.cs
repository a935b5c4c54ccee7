/*
 * Tests the chip catalogue held in ArrayChipMarker.Instance. It checks which chips and decode
 * chips count as enabled and which as all, and how SaveChipInfo replaces or adds a chip and makes
 * a hidden series visible. It also checks how DisableChipInfo hides a chip and enables it again,
 * and how ChipFactoryHelper finds chips and main/sub chip groups by code and protocol. All
 * expected names and codes come from the file that Deserialize reads.
 */
using ChipCommon.Factory;
using ChipCommon.Model;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// The chip catalogue shipped as Config/ChipConfig.xml, and the chip groups found in it.
    /// </summary>
    public class CatalogueTests
    {
        /// <summary>
        /// xUnit makes a new instance of the test class for each test, so this reload runs before
        /// every test.
        /// </summary>
        public CatalogueTests()
        {
            // Saving changes the catalogue in memory: every test starts from the file.
            ArrayChipMarker.Instance = ArrayChipMarker.Deserialize();
        }

        private static ArrayChipMarker Catalogue
        {
            get { return ArrayChipMarker.Instance; }
        }

        private static IEnumerable<string> Names(IEnumerable<ChipConfig> chips)
        {
            return chips.Select(chip => chip.ChipDisplayName);
        }

        [Fact]
        public void EnabledChipsAreThoseOfShownSeries()
        {
            // GetChipInfo gives only the four enabled chips. GetAllChipInfo adds the hidden
            // MY9868, MY9862 and MY9862S. Decode chips split the same way: ICN2013 is enabled, and
            // SM5166 appears only in the full list. Assert.Equal compares the lists in order, so
            // the order is checked too.
            Assert.Equal(new[] { "MY9868A", "SM16237", "SM16227", "ICN2038" }, Names(Catalogue.GetChipInfo()));
            Assert.Equal(new[] { "MY9868A", "MY9868", "MY9862", "MY9862S", "SM16237", "SM16227", "ICN2038" }, Names(Catalogue.GetAllChipInfo()));
            Assert.Equal(new[] { "ICN2013" }, Names(Catalogue.GetDecodeChipInfo()));
            Assert.Equal(new[] { "ICN2013", "SM5166" }, Names(Catalogue.GetAllDecodeChipInfo()));
        }

        [Fact]
        public void SavedChipReplacesTheChipOfTheSameDisplayName()
        {
            // This chip has an existing display name but a new code. SaveChipInfo must put this
            // very object in place of the old entry and mark it enabled.
            var chip = new ChipConfig { ChipDisplayName = "SM16237", ChipCode = 50 };

            Assert.True(Catalogue.SaveChipInfo(chip));

            Assert.Same(chip, Catalogue.GetChipInfo().Single(c => c.ChipDisplayName == "SM16237"));
            Assert.True(chip.IsEnable);
        }

        [Fact]
        public void SavingAChipOfAHiddenSeriesShowsTheSeriesWithThatChipAlone()
        {
            // Before this save MY9862 appears only in the full list. Saving it enables MY9862
            // alone, and its series neighbour MY9862S stays hidden.
            Assert.True(Catalogue.SaveChipInfo(new ChipConfig { ChipDisplayName = "MY9862", ChipCode = 4 }));

            Assert.Contains("MY9862", Names(Catalogue.GetChipInfo()));
            Assert.DoesNotContain("MY9862S", Names(Catalogue.GetChipInfo()));
        }

        [Fact]
        public void NewChipIsAddedToTheUngroupedSeriesOfOther()
        {
            // A display name that is not in the catalogue is appended to the "Other" series whose
            // Memo is "未分组", after the ICN2038 already there. It then also counts as enabled.
            Assert.True(Catalogue.SaveChipInfo(new ChipConfig { ChipDisplayName = "NEW1" }));

            var ungrouped = Catalogue.Drives.Markers.Single(marker => marker.Text == "Other").Series.Single(serie => serie.Memo == "未分组");
            Assert.Equal(new[] { "ICN2038", "NEW1" }, Names(ungrouped.ChipConfigs));
            Assert.Contains("NEW1", Names(Catalogue.GetChipInfo()));
        }

        [Fact]
        public void DisabledChipLeavesTheEnabledListUntilItIsEnabledAgain()
        {
            // Passing true as the second argument enables ICN2038 again, which brings the count
            // back to the file's four. A name that is not in the catalogue still returns true.
            Assert.True(Catalogue.DisableChipInfo("ICN2038"));
            Assert.DoesNotContain("ICN2038", Names(Catalogue.GetChipInfo()));

            Assert.True(Catalogue.DisableChipInfo("ICN2038", true));
            Assert.True(Catalogue.DisableChipInfo("NONE"));
            Assert.Equal(4, Catalogue.GetChipInfo().Count);
        }

        [Fact]
        public void ChipsAndChipGroupsAreFoundByCodeAndProtocol()
        {
            // The code and the protocol decide together. Code 1 exists under protocol 0 and code 2
            // does not. Code 5 exists under protocol 1 but not under protocol 2.
            Assert.True(ChipFactoryHelper.IsChipExists(1, 0));
            Assert.False(ChipFactoryHelper.IsChipExists(2, 0));
            Assert.True(ChipFactoryHelper.IsChipExists(5, 1));
            Assert.False(ChipFactoryHelper.IsChipExists(5, 2));

            // Code 5 forms a group: under protocol 0 its main chip SM16237 has the sub chip
            // SM16227. GetMainChipConfigFromSubs gives SM16237 for protocol 0 and SM16227 for
            // protocol 1. The unknown code 9 gives null.
            Assert.Equal(new[] { "SM16227" }, Names(ChipFactoryHelper.GetSubChipsConfigFromMain(5, 0)));
            Assert.Equal("SM16237", ChipFactoryHelper.GetMainChipConfigFromSubs(5, 0).ChipDisplayName);
            Assert.Equal("SM16227", ChipFactoryHelper.GetMainChipConfigFromSubs(5, 1).ChipDisplayName);
            Assert.Null(ChipFactoryHelper.GetMainChipConfigFromSubs(9, 0));
        }
    }
}
