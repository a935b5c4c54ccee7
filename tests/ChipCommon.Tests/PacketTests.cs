/*
 * Sets the connection mode on the shared SelectedEquipmentManager singleton and checks which
 * request ChipRegisterHelper builds. USB and NetSlave give a PackageRequestV4 carrying a tag and
 * an offset; ColorfulRCard and NetMaster give a PackageRequestV3 carrying a scan-board address.
 * The mode is process-wide state, read when a package is built. Each test therefore selects its
 * mode first, and tests that switch modes build each package right after the matching Select.
 * Payloads are compared with Build's register bytes and with GetSpecialGroupBytes.
 */
using ChipCommon.Helper;
using FourthGenProtocolLib;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using Xunit;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Packets for the selected connection mode: fourth-generation requests by tag for USB and NetSlave,
    /// third-generation requests by address for ColorfulRCard and NetMaster.
    /// </summary>
    public class PacketTests
    {
        /// <summary>
        /// The mode stays set for every later call in the process until the next Select.
        /// </summary>
        private static void Select(EquipmentConnectionMode mode)
        {
            Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = mode;
        }

        [Theory]
        [InlineData(EquipmentConnectionMode.USB, true)]
        [InlineData(EquipmentConnectionMode.NetSlave, true)]
        [InlineData(EquipmentConnectionMode.ColorfulRCard, false)]
        [InlineData(EquipmentConnectionMode.NetMaster, false)]
        public void AllRegistersGoToTag28OrTheFixedAddress(EquipmentConnectionMode mode, bool fourthGeneration)
        {
            Select(mode);

            // No tag, address or offset is passed, so the builder falls back to tag 28 or address
            // 0x1B000000, depending on the mode.
            var package = ChipRegisterHelper.GetSpecialGroupPackage(Build.Registers(2));

            if (fourthGeneration)
            {
                var v4 = Assert.IsType<PackageRequestV4>(package);
                Assert.Equal(28u, v4.TagAddr);
                // The payload is eight bytes per register, registers 0 and 1 back to back, and it
                // is the same in both generations.
                Assert.Equal(Build.Concat(Build.Bytes(0), Build.Bytes(1)), v4.DataFour);
            }
            else
            {
                var v3 = Assert.IsType<PackageRequestV3>(package);
                Assert.Equal(0x1B000000u, v3.ScanboardAddr);
                Assert.Equal(Build.Concat(Build.Bytes(0), Build.Bytes(1)), v3.DataThree);
            }
        }

        [Fact]
        public void ScanAddressesStepBySlot()
        {
            Assert.Equal(0x37020400u, ChipRegisterHelper.GetScanAddr(2));
            // The second argument leaves the address for slot 2 unchanged.
            Assert.Equal(0x37020400u, ChipRegisterHelper.GetScanAddr(2, 99));
            Assert.Equal(0x37006400u, ChipRegisterHelper.GetScanAddr2_1(3));
        }

        [Fact]
        public void AddressedPackagesTakeTheTagOrTheAddressGiven()
        {
            var registers = Build.Registers(3);
            Select(EquipmentConnectionMode.USB);
            // In USB mode the address argument goes unused: every V4 request carries tag 0xA5 and
            // offset 16, whichever overload built it.
            var range = Assert.IsType<PackageRequestV4>(ChipRegisterHelper.GetSpecialGroupPackage(registers, 1, 2, 0x02000100, 0xA5, 16));
            var all = Assert.IsType<PackageRequestV4>(ChipRegisterHelper.GetSpecialGroupPackage(registers, 0x02000100, 0xA5, 16));
            var data = Assert.IsType<PackageRequestV4>(ChipRegisterHelper.GetSpecialGroupPackage(new byte[] { 7 }, 0x02000100, 0xA5, 16));

            Assert.Equal(new uint[] { 0xA5, 0xA5, 0xA5 }, new[] { range.TagAddr, all.TagAddr, data.TagAddr });
            Assert.Equal(new[] { 16, 16, 16 }, new[] { range.Offset, all.Offset, data.Offset });
            // The range overload's payload equals GetSpecialGroupBytes over the same range, and
            // the raw-byte overload sends its bytes as given.
            Assert.Equal(ChipRegisterHelper.GetSpecialGroupBytes(registers, 1, 2), range.DataFour);
            Assert.Equal(ChipRegisterHelper.GetSpecialGroupBytes(registers), all.DataFour);
            Assert.Equal(new byte[] { 7 }, data.DataFour);

            Select(EquipmentConnectionMode.NetMaster);
            // In NetMaster mode the same call yields a V3 request at the address given, carrying
            // register 1's eight bytes.
            var single = Assert.IsType<PackageRequestV3>(ChipRegisterHelper.GetSpecialGroupPackage(registers[1], 0x02000100, 0xA5, 16));
            Assert.Equal(0x02000100u, single.ScanboardAddr);
            Assert.Equal(new byte[] { 0x11, 1, 0x22, 1, 0x33, 1, 0, 0 }, single.DataThree);
        }

        [Fact]
        public void SecondGenerationAddressPackageSendsSixBytesFrom0xF5On()
        {
            Select(EquipmentConnectionMode.NetSlave);
            // Offset 0xF4 in NetSlave mode gives tag 0xA0 at that offset, with register 1's full
            // eight bytes.
            var low = Assert.IsType<PackageRequestV4>(ChipRegisterHelper.Get02AddressGroupPackage(Build.Register(1), 0xF4));
            Assert.Equal(0xA0u, low.TagAddr);
            Assert.Equal(0xF4, low.Offset);
            Assert.Equal(Build.Bytes(1), low.DataFour);

            Select(EquipmentConnectionMode.ColorfulRCard);
            // In ColorfulRCard mode, offset 0xF5 is added to 0x02000000 to form the address, and
            // only the first six of register 1's bytes are sent.
            var high = Assert.IsType<PackageRequestV3>(ChipRegisterHelper.Get02AddressGroupPackage(Build.Register(1), 0xF5));
            Assert.Equal(0x020000F5u, high.ScanboardAddr);
            Assert.Equal(new byte[] { 0x11, 1, 0x22, 1, 0x33, 1 }, high.DataThree);

            // A null register yields a null package rather than an exception.
            Assert.Null(ChipRegisterHelper.Get02AddressGroupPackage(null, 0));
        }

        [Fact]
        public void FrameChangeWaitsAfterItIsSent()
        {
            Select(EquipmentConnectionMode.USB);
            // The V4 form carries offset -1 and a SleepTime of 1200; the V3 form has the same
            // sleep under address 0x010000C1.
            var v4 = Assert.IsType<PackageRequestV4>(ChipRegisterHelper.GetFramChage());
            Assert.Equal(0xA3u, v4.TagAddr);
            Assert.Equal(-1, v4.Offset);
            Assert.Equal(1200, v4.SleepTime);

            Select(EquipmentConnectionMode.NetMaster);
            var v3 = Assert.IsType<PackageRequestV3>(ChipRegisterHelper.GetFramChage());
            Assert.Equal(0x010000C1u, v3.ScanboardAddr);
            Assert.Equal(1200, v3.SleepTime);
        }

        [Fact]
        public void ThirdGenerationPackageKeepsItsTimings()
        {
            // The arguments map in order to payload, address, SleepTime, Timeout, AfterTimeout and
            // ScanBoardIndex, as the last assert reads them back.
            var package = SendPackageHelper.GetPackageThird(new byte[] { 1 }, 0x37000400, 10, 20, 30, 4);

            Assert.Equal(new byte[] { 1 }, package.DataThree);
            Assert.Equal(0x37000400u, package.ScanboardAddr);
            Assert.Equal(new[] { 10, 20, 30, 4 }, new[] { package.SleepTime, package.Timeout, package.AfterTimeout, package.ScanBoardIndex });
        }
    }
}
