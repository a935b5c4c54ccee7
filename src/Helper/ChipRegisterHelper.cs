/*
 * Turns chip register values into byte payloads and wraps them in write packages for the
 * connection mode in use, which is read from the shared SelectedEquipmentManager singleton. USB
 * and NetSlave modes get PackageRequestV4 objects that are addressed by tag and offset.
 * ColorfulRCard and NetMaster modes get PackageRequestV3 objects that are addressed by a full
 * scan-board address. The builders call the byte serializers, such as GetSpecialGroupBytes,
 * GetSpecialGroupBytesOfSixRegister and GetSendDataBytes, and take their target addresses from
 * GetScanAddr, GetScanAddr2 and GetScanAddr2_1. Each call reads the connection mode afresh, so a
 * package reflects whichever equipment is selected when it is built. The last two methods place
 * the same six register groups at matching fixed offsets of a raw buffer, one writing them in and
 * the other reading them back.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using ProtocalLibComomon;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System.Collections.Generic;
using System.Linq;
using ThirdGenProtocolLib;
using FourthGenProtocolLib;
using Common.Public.Enums;

namespace ChipCommon.Helper
{
    /// <summary>
    /// 芯片和点检等需要配置的寄存器的辅助类
    /// </summary>
    public class ChipRegisterHelper
    {
        /// <summary>
        /// 配置参数数据交互的间隔
        /// </summary>
        public static uint AddrInterval = 0x010000;

        /// <summary>
        /// 配置参数数据交互的内存地址起始地址，从设值开始，完全色度校正用的起始地址
        /// </summary>
        public static uint StartAddr = 0x37000400;

        /// <summary>
        /// 配置参数数据交互的内存地址起始地址，从画面播完开始，iC的起始地址
        /// </summary>
        public static uint StartAddr2 = 0x37000800;

        /// <summary>
        /// 频率配置和ram内存地址映射，暂时不用公式计算
        /// </summary>
        private static Dictionary<int, uint> FrequencyAddressOffsetMapping = new Dictionary<int, uint>()
        {
            {24,0x000000} , //24M
            {25,0x002800} , //25M
            {30,0x005000} , //30M
            {48,0x007800} , //48M
            {50,0x00A000} , //50M
            {60,0x00C800} , //60M
            {72,0x00F000} , //72M
            {75,0x011800} , //75M
            {100,0x014000} ,//100M
            {120,0x016800} , //120M
            {144, 0x019000}, //144M
            {240, 0x01B800}  //240M
        };

        /// <summary>
        /// 人工模式-动态色度校正模式
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <returns></returns>
        public static uint GetScanAddr(int selcetIndex)
        {
            // Each index moves the address up by one AddrInterval (0x10000) from StartAddr, so
            // index 0 gives 0x37000400 and index 2 gives 0x37020400.
            return (uint)(StartAddr + selcetIndex * AddrInterval);
        }

        /// <summary>
        /// 人工模式-动态色度校正模式
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static uint GetScanAddr(int selcetIndex, int start)
        {
            // The result depends only on selcetIndex and is the same address GetScanAddr(int)
            // returns for that index.
            return (uint)(StartAddr + selcetIndex * AddrInterval);
        }

        /// <summary>
        /// 航拍模式-动态色度校正模式
        /// </summary>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static uint GetScanAddr2(IChipCommon chipCommon)
        {
            // Stays 0 when FrequencyDefaults is null or SelectIndex is past its end, because the
            // lifted comparison below is then false.
            uint result = 0;
            // The integer frequency keys are copied into floats so they can be compared directly
            // with the float FixedValue of each frequency model.
            List<float> listKeys = new List<float>();
            foreach (var dataKey in FrequencyAddressOffsetMapping.Keys)
            {
                listKeys.Add(dataKey);
            }
            // Collects the configured frequencies that have no fixed table slot and sorts them
            // ascending, so each one gets a stable position that follows the table.
            var listDefault = chipCommon.FrequencyDefaults?.Where(item => !listKeys.Contains(item.FixedValue)).OrderBy(t => t.FixedValue).ToList();

            // Only a SelectIndex that lies inside FrequencyDefaults picks a frequency; otherwise
            // the method returns 0.
            if (chipCommon.FrequencyDefaults?.Count > chipCommon.SelectIndex)
            {
                AddFrequencyModel frequency = chipCommon.FrequencyDefaults[chipCommon.SelectIndex];
                // An int key converts to float exactly, so a FixedValue such as 48.0 matches the
                // key 48.
                var indexIn = listKeys.FindIndex(c => c == frequency.FixedValue);
                if (indexIn >= 0)
                {
                    // The cast to int is exact here, because the value just matched one of the
                    // table keys.
                    result = FrequencyAddressOffsetMapping[(int)frequency.FixedValue];
                }
                else
                {
                    // A frequency outside the table is located by its rank among the sorted
                    // unmapped defaults.
                    var indexDefault = listDefault.FindIndex(c => c.FixedValue == frequency.FixedValue);
                    if (indexDefault >= 0)
                    {
                        // The table's twelve slots are 0x2800 (10 KiB) apart and end at 0x1E000,
                        // which is 120 KiB, so unmapped frequencies continue that stride. For
                        // example, with unmapped defaults [36, 90], selecting 90 gives rank 1 and
                        // 122880 + 10240 = 133120 (0x20800).
                        result = (uint)(1024 * 120 + indexDefault * 10 * 1024);
                    }
                    else
                    {
                        // If the frequency is not found in either list, it falls back to the first
                        // slot after the table, at 120 KiB.
                        result = 1024 * 120;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 第二代智慧屏获取地址
        /// </summary>
        /// <param name="register"></param>
        /// <param name="addrOffset"></param>
        /// <returns></returns>
        public static IPackage Get02AddressGroupPackage(Register register, uint addrOffset)
        {
            // A null register gives a null package and no write.
            if (register == null)
                return null;
            // The single register is serialized as 8 bytes: R, G, B and V, each low byte first.
            var data = GetSpecialGroupBytes(new List<Register>() { register });
            if (data == null || data.Length == 0)
                return null;
            byte[] dataBytes = new byte[data.Length];
            // From offset 0xF5 upward the payload is cut to 6 bytes, so the V bytes are dropped
            // and only R, G and B are sent.
            if (addrOffset >= 0x00F5)
            {
                dataBytes = new byte[6];
            }
            // Copies as many bytes as the target holds, which is either all 8 or the first 6.
            System.Array.Copy(data, dataBytes, dataBytes.Length);
            IPackage command = null;
            // Connection modes that are not listed fall through to default and leave command null.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // The V4 form addresses the write by tag 0xA0 plus the caller's offset.
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = 0xA0,
                        Offset = (int)addrOffset
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    // The V3 form adds the offset to the fixed base 0x02000000; for example,
                    // offset 0x10 gives 0x02000010.
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = 0x02000000 + addrOffset
                    };
                    break;
                default:
                    break;
            }

            return command;
        }

        /// <summary>
        /// 获取全部寄存器的数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, IChipCommon chipCommon)
        {
            // Serializes 8 bytes per register; an empty list gives an empty payload.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            IPackage command = null;
            // The target is chosen from the connection mode first and then from the chip plugin's
            // frequency generation; a mode that is not listed returns null.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        // For a fourth-generation plugin, the offset is 1024 plus SelectIndex ×
                        // 0x10000; SelectIndex 2 gives 1024 + 131072 = 132096.
                        command = new PackageRequestV4()
                        {
                            DataFour = dataBytes,
                            TagAddr = 0xA2,
                            Offset = (int)(1 * 1024 + chipCommon.SelectIndex * AddrInterval)
                        };
                    }
                    else
                    {
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            // For a third-generation plugin, the frequency-derived offset from
                            // GetScanAddr2 is moved up by 2 KiB under tag 0xA9.
                            command = new PackageRequestV4()
                            {
                                DataFour = dataBytes,
                                TagAddr = 0xA9,
                                Offset = (int)(GetScanAddr2(chipCommon) + 2 * 1024)
                            };
                        }
                        else
                        {
                            // Any other generation uses tag 28 with no offset set.
                            command = new PackageRequestV4()
                            {
                                DataFour = dataBytes,
                                TagAddr = 28
                            };
                        }
                    }
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        // For a fourth-generation plugin on V3, the address is StartAddr plus one
                        // 0x10000 step per SelectIndex.
                        command = new PackageRequestV3()
                        {
                            DataThree = dataBytes,
                            ScanboardAddr = GetScanAddr(chipCommon.SelectIndex)
                        };
                    }
                    else
                    {
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            // For a third-generation plugin on V3, the frequency offset is added
                            // to StartAddr2 (0x37000800); a 48M selection gives 0x37000800 +
                            // 0x7800 = 0x37008000.
                            command = new PackageRequestV3()
                            {
                                DataThree = dataBytes,
                                ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2
                            };
                        }
                        else
                        {
                            // 27 × 16 × 1024 × 1024 is 0x1B000000, the same fixed address used by
                            // the generic V3 write elsewhere in this class.
                            command = new PackageRequestV3()
                            {
                                DataThree = dataBytes,
                                ScanboardAddr = 27 * 16 * 1024 * 1024
                            };
                        }
                    }
                    break;
            }

            return command;
        }

        /// <summary>
        ///写入6组格式到ram，然后写入200地址6组格式
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialGroupPackageTest(List<Register> registerList, IChipCommon chipCommon)
        {
            // Unlike GetSpecialGroupPackage, this builds up to two packages that carry the same
            // payload, so one byte array reaches two targets.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            IPackage command = null;
            List<IPackage> listPackage = new List<IPackage>();
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // The package for the specific generation is added first and the common tag 28
                    // package after it, so a caller that sends in list order writes the
                    // generation-specific target before the common one.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        command = new PackageRequestV4()
                        {
                            DataFour = dataBytes,
                            TagAddr = 0xA2,
                            Offset = (int)(1 * 1024 + chipCommon.SelectIndex * AddrInterval)
                        };
                        listPackage.Add(command);
                    }
                    else
                    {
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            command = new PackageRequestV4()
                            {
                                DataFour = dataBytes,
                                TagAddr = 0xA9,
                                Offset = (int)(GetScanAddr2(chipCommon) + 2 * 1024)
                            };
                            listPackage.Add(command);
                        }
                    }
                    // This tag 28 package is added for every generation, including those that have
                    // no specific package above.
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = 28
                    };
                    listPackage.Add(command);
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    // The V3 branch keeps the same order: the generation-specific address first,
                    // then 0x1B000000.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        listPackage.Add(new PackageRequestV3()
                        {
                            DataThree = dataBytes,
                            ScanboardAddr = GetScanAddr(chipCommon.SelectIndex)
                        });
                    }
                    else
                    {
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = dataBytes,
                                ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2
                            });
                        }
                    }
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = 27 * 16 * 1024 * 1024
                    };
                    listPackage.Add(command);
                    break;
            }

            // An unlisted connection mode returns an empty list rather than null.
            return listPackage;
        }

        /// <summary>
        /// 获取全部寄存器—数据,自定义格式使用,most!!空白自定义格式也在使用
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialNormalGroupPackages(List<Register> registerList, IChipCommon chipCommon)
        {
            // A new list is created for each call, while GetSpecialNormalGroupPackages2_1 appends
            // to the caller's list.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            List<IPackage> listPackage = new List<IPackage>();
            GetPackages(chipCommon, dataBytes, listPackage);
            return listPackage;
        }

        /// <summary>
        /// 获取全部寄存器—数据2.1
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialNormalGroupPackages2_1(List<Register> registerList, IChipCommon chipCommon, List<IPackage> listPackage)
        {
            // The same serialization as GetSpecialNormalGroupPackages, but the packages are added
            // to the list passed in, so a caller can gather several batches in one list.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            GetPackages(chipCommon, dataBytes, listPackage);
            return listPackage;
        }

        /// <summary>
        /// Appends packages for one payload to listPackage and returns nothing; the caller owns the
        /// list, and unlisted connection modes add nothing. The order in which packages are added
        /// differs between the V4 and V3 branches.
        /// </summary>
        private static void GetPackages(IChipCommon chipCommon, byte[] data, List<IPackage> listPackage)
        {
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // On V4, the fourth- and third-generation targets mirror
                    // GetSpecialGroupPackage, and other generations add only the tag 28 package
                    // below.
                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        listPackage.Add(new PackageRequestV4()
                        {
                            DataFour = data,
                            TagAddr = 0xA2,
                            Offset = (int)(1 * 1024 + chipCommon.SelectIndex * AddrInterval)
                        });
                    }
                    else
                    {
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            listPackage.Add(new PackageRequestV4()
                            {
                                DataFour = data,
                                TagAddr = 0xA9,
                                Offset = (int)(GetScanAddr2(chipCommon) + 2 * 1024)
                            });
                        }
                    }
                    // The common tag 28 write comes after any generation-specific write on V4.
                    listPackage.Add(new PackageRequestV4()
                    {
                        DataFour = data,
                        TagAddr = 28
                    });
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    // On V3, the common write to 0x1B000000 is added first, which is the reverse
                    // of the V4 order.
                    listPackage.Add(new PackageRequestV3()
                    {
                        DataThree = data,
                        ScanboardAddr = 27 * 16 * 1024 * 1024
                    });

                    if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fourth_Gen_Fre)
                    {
                        // A fourth-generation payload above 1024 bytes is split in two: the first
                        // 1024 bytes go to GetScanAddr and the rest go 0x2000 higher. For example,
                        // 160 registers × 8 = 1280 bytes split into 1024 + 256, while 30 registers
                        // (240 bytes) go as one package.
                        if (data.Length > 1024)//数据大小超过驱动ic寄存器时，选择分包，目前大小为1024字节
                        {
                            // Array.Copy fills the first chunk with exactly 1024 bytes from the
                            // start of the payload.
                            byte[] dataSubPackage = new byte[1024];
                            System.Array.Copy(data, dataSubPackage, 1024);

                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = dataSubPackage,
                                ScanboardAddr = GetScanAddr(chipCommon.SelectIndex),
                            });
                            dataSubPackage = new byte[data.Length - 1024];
                            // The second chunk starts at byte 1024 of the source and holds
                            // everything that remains.
                            System.Array.Copy(data, 1024, dataSubPackage, 0, data.Length - 1024);
                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = dataSubPackage,
                                ScanboardAddr = GetScanAddr(chipCommon.SelectIndex) + 0x2000
                            });
                        }
                        else
                        {
                            // A payload of 1024 bytes or less goes whole to the per-index address.
                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = data,
                                ScanboardAddr = GetScanAddr(chipCommon.SelectIndex)
                            });
                        }
                    }
                    else
                    {
                        // Third-generation plugins use the frequency-derived address;
                        // fifth-generation plugins use GetScanAddr2_1, whose 8 KiB stride per
                        // index differs from GetScanAddr's 64 KiB stride.
                        if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Third_Gen_Fre)
                        {
                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = data,
                                ScanboardAddr = GetScanAddr2(chipCommon) + StartAddr2
                            });
                        }
                        else if (chipCommon.ChipPlugin.VsFreqVersion == FreVerionEnum.Fifth_Gen_Fre)
                        {
                            listPackage.Add(new PackageRequestV3()
                            {
                                DataThree = data,
                                ScanboardAddr = GetScanAddr2_1(chipCommon.SelectIndex)
                            });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取多级数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static List<IPackage> GetSpecialGroupPackages(List<Register> registerList, IChipCommon chipCommon)
        {
            // Each register is packed as 6 bytes (R, G, B) here, not 8, so V is not sent.
            byte[] dataBytes = GetSpecialGroupBytesOfSixRegister(registerList);
            List<IPackage> listPackage = new List<IPackage>();
            // The data packages go into the list before the fixed trailing write below, so they
            // come ahead of it in list order.
            GetPackages(chipCommon, dataBytes, listPackage);
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // A fixed two-byte write {0x01, 0x00} under tag 148 with offset -1 is appended
                    // after the data.
                    listPackage.Add(new PackageRequestV4()
                    {
                        DataFour = new byte[] { 0x01, 0x00 },
                        TagAddr = 148,
                        Offset = -1
                    });
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    // The V3 counterpart writes the single byte 0x01 to address 0x01000090.
                    listPackage.Add(new PackageRequestV3()
                    {
                        DataThree = new byte[] { 0x01 },
                        ScanboardAddr = 0x01000090
                    });
                    break;
            }

            // For an unlisted mode, the list holds only what GetPackages added, which is nothing
            // in that case.
            return listPackage;
        }

        /// <summary>
        /// 获取帧变化
        /// </summary>
        /// <returns></returns>
        public static IPackage GetFramChage()
        {
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // A one-byte zero payload under tag 0xA3 with offset -1 and SleepTime 1200; no
                    // register data is carried.
                    command = new PackageRequestV4()
                    {
                        DataFour = new byte[1],
                        TagAddr = 0xA3,
                        Offset = -1,
                        SleepTime = 1200
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    // The V3 form writes the same zero byte to 0x010000C1 with the same SleepTime.
                    command = new PackageRequestV3()
                    {
                        DataThree = new byte[1],
                        ScanboardAddr = 0x010000C1,
                        SleepTime = 1200
                    };
                    break;
            }

            // Null when the connection mode is not listed.
            return command;
        }

        /// <summary>
        /// 航拍模式-动态色度校正模式4096
        /// </summary>
        /// <param name="selcetIndex"></param>
        /// <returns></returns>
        public static uint GetScanAddr2_1(int selcetIndex)
        {
            // Uses a stride of 4096 × 2 = 8192 from StartAddr; index 3 gives 0x37000400 + 0x6000 =
            // 0x37006400.
            return (uint)(StartAddr + selcetIndex * 4096 * 2);
        }

        /// <summary>
        /// 获取全部寄存器的数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList)
        {
            // The simplest form: the whole list goes only to the common target, tag 28 or
            // 0x1B000000, and generation is ignored.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = 28
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = 27 * 16 * 1024 * 1024
                    };
                    break;
            }

            return command;
        }

        /// <summary>
        /// 获取某段寄存器的数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, int start, int end, uint address, uint tag, int offset)
        {
            // Returns null for a bad range; otherwise the buffer is as long as the whole list, and
            // only [start, end) is filled.
            byte[] dataBytes = GetSpecialGroupBytes(registerList, start, end);
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    // Tag, offset and address all come from the caller, so this overload computes
                    // no address of its own.
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = tag,
                        Offset = offset
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = address
                    };
                    break;
                default:
                    break;
            }

            return command;
        }

        /// <summary>
        /// 写入驱动芯片自定义格式寄存器值
        /// </summary>
        /// <param name="registerList"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(List<Register> registerList, uint address, uint tag, int offset)
        {
            // Serializes the whole list with 8 bytes per register, V included, and sends it to the
            // address the caller gives.
            byte[] dataBytes = GetSpecialGroupBytes(registerList);
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = tag,
                        Offset = offset
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = address
                    };
                    break;
                default:
                    break;
            }

            return command;
        }

        /// <summary>
        /// 获取特殊的组数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(byte[] data, uint address, uint tag, int offset)
        {
            // The payload is passed on as it is, with no serialization, so the caller's array is
            // what the package holds.
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    command = new PackageRequestV4()
                    {
                        DataFour = data,
                        TagAddr = tag,
                        Offset = offset
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    command = new PackageRequestV3()
                    {
                        DataThree = data,
                        ScanboardAddr = address
                    };
                    break;
                default:
                    break;
            }

            return command;
        }

        /// <summary>
        /// 获取单个寄存器组
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="address"></param>
        /// <param name="tag"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IPackage GetSpecialGroupPackage(Register reg, uint address, uint tag, int offset)
        {
            // The buffer is 8 bytes, but only R, G and B are written, so bytes 6 and 7 stay zero.
            byte[] dataBytes = new byte[8];
            // Each channel is stored little-endian: 0x1234 becomes 0x34 followed by 0x12.
            dataBytes[0] = (byte)(reg.R & 0x00ff);
            dataBytes[1] = (byte)((reg.R & 0xff00) >> 8);
            dataBytes[2] = (byte)(reg.G & 0x00ff);
            dataBytes[3] = (byte)((reg.G & 0xff00) >> 8);
            dataBytes[4] = (byte)(reg.B & 0x00ff);
            dataBytes[5] = (byte)((reg.B & 0xff00) >> 8);
            IPackage command = null;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.USB:
                case EquipmentConnectionMode.NetSlave:
                    command = new PackageRequestV4()
                    {
                        DataFour = dataBytes,
                        TagAddr = tag,
                        Offset = offset
                    };
                    break;
                case EquipmentConnectionMode.ColorfulRCard:
                case EquipmentConnectionMode.NetMaster:
                    command = new PackageRequestV3()
                    {
                        DataThree = dataBytes,
                        ScanboardAddr = address
                    };
                    break;
                default:
                    break;
            }

            return command;
        }

        /// <summary>
        /// 获取组数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytes(List<Register> registerList)
        {
            // Eight bytes per register, so n registers give 8n bytes; an empty list gives an empty
            // array.
            byte[] dataBytes = new byte[registerList.Count * 8];
            for (int i = 0; i < registerList.Count; i++)
            {
                // Register i occupies bytes 8i to 8i+7, in the order R, G, B, V, with the low byte
                // first.
                dataBytes[i * 8] = (byte)(registerList[i].R & 0x00ff);
                dataBytes[i * 8 + 1] = (byte)((registerList[i].R & 0xff00) >> 8);
                dataBytes[i * 8 + 2] = (byte)(registerList[i].G & 0x00ff);
                dataBytes[i * 8 + 3] = (byte)((registerList[i].G & 0xff00) >> 8);
                dataBytes[i * 8 + 4] = (byte)(registerList[i].B & 0x00ff);
                dataBytes[i * 8 + 5] = (byte)((registerList[i].B & 0xff00) >> 8);
                dataBytes[i * 8 + 6] = (byte)(registerList[i].V & 0x00ff);
                dataBytes[i * 8 + 7] = (byte)((registerList[i].V & 0xff00) >> 8);
            }

            return dataBytes;
        }

        /// <summary>
        /// 获取六组寄存器数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytesOfSixRegister(List<Register> registerList)
        {
            // Six bytes per register: the same little-endian R, G, B layout as
            // GetSpecialGroupBytes, with V left out.
            byte[] dataBytes = new byte[registerList.Count * 6];
            for (int i = 0; i < registerList.Count; i++)
            {
                dataBytes[i * 6] = (byte)(registerList[i].R & 0x00ff);
                dataBytes[i * 6 + 1] = (byte)((registerList[i].R & 0xff00) >> 8);
                dataBytes[i * 6 + 2] = (byte)(registerList[i].G & 0x00ff);
                dataBytes[i * 6 + 3] = (byte)((registerList[i].G & 0xff00) >> 8);
                dataBytes[i * 6 + 4] = (byte)(registerList[i].B & 0x00ff);
                dataBytes[i * 6 + 5] = (byte)((registerList[i].B & 0xff00) >> 8);
            }

            return dataBytes;
        }
        /// <summary>
        /// 获取组数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetSpecialGroupBytes(List<Register> registerList, int start, int end)
        {
            // The range is half-open, [start, end); start equal to end passes the check and leaves
            // the buffer all zero.
            if (start < 0 || end > registerList.Count || start > end || end < 0)
                return null;
            // The buffer is sized for the whole list, and each register in range is written at its
            // absolute position i × 8, so registers before start stay zero.
            byte[] dataBytes = new byte[registerList.Count * 8];
            // Only R, G and B are written, so bytes 8i+6 and 8i+7 stay zero even inside the range.
            for (int i = start; i < end; i++)
            {
                dataBytes[i * 8] = (byte)(registerList[i].R & 0x00ff);
                dataBytes[i * 8 + 1] = (byte)((registerList[i].R & 0xff00) >> 8);
                dataBytes[i * 8 + 2] = (byte)(registerList[i].G & 0x00ff);
                dataBytes[i * 8 + 3] = (byte)((registerList[i].G & 0xff00) >> 8);
                dataBytes[i * 8 + 4] = (byte)(registerList[i].B & 0x00ff);
                dataBytes[i * 8 + 5] = (byte)((registerList[i].B & 0xff00) >> 8);
            }
            return dataBytes;
        }

        /// <summary>
        /// 获取一组数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetOneGroupBytes(int regiseteIndex, List<Register> registers)
        {
            // Returns null for a null list or an index past the last element.
            if (registers == null || regiseteIndex > registers.Count - 1)
                return null;
            byte[] dataBytes = new byte[8];
            // Casting to byte keeps the low 8 bits, which matches the 0x00ff masking used in the
            // other serializers.
            dataBytes[0] = (byte)registers[regiseteIndex].R;
            dataBytes[1] = (byte)(registers[regiseteIndex].R >> 8);
            dataBytes[2] = (byte)registers[regiseteIndex].G;
            dataBytes[3] = (byte)(registers[regiseteIndex].G >> 8);
            dataBytes[4] = (byte)registers[regiseteIndex].B;
            dataBytes[5] = (byte)(registers[regiseteIndex].B >> 8);
            dataBytes[6] = (byte)registers[regiseteIndex].V;
            dataBytes[7] = (byte)(registers[regiseteIndex].V >> 8);
            return dataBytes;
        }

        /// <summary>
        /// 获取一组数据
        /// </summary>
        /// <param name="registerList"></param>
        /// <returns></returns>
        public static byte[] GetOneGroupBytes(int regiseteIndex, RegValueGroup[] registers)
        {
            // The same layout as the Register overload, with VRed taking the place of V in bytes 6
            // and 7.
            if (registers == null || regiseteIndex > registers.Length - 1)
                return null;
            byte[] dataBytes = new byte[8];
            dataBytes[0] = (byte)registers[regiseteIndex].Red;
            dataBytes[1] = (byte)(registers[regiseteIndex].Red >> 8);
            dataBytes[2] = (byte)registers[regiseteIndex].Green;
            dataBytes[3] = (byte)(registers[regiseteIndex].Green >> 8);
            dataBytes[4] = (byte)registers[regiseteIndex].Blue;
            dataBytes[5] = (byte)(registers[regiseteIndex].Blue >> 8);
            dataBytes[6] = (byte)registers[regiseteIndex].VRed;
            dataBytes[7] = (byte)(registers[regiseteIndex].VRed >> 8);
            return dataBytes;
        }

        /// <summary>
        /// 获取ICND2076驱动芯片寄存器8组数据
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetICND2076CroupsBytes(ReceiverCard scanboard)
        {
            // Returns null when there is no board, no group array or an empty one.
            if (scanboard == null || scanboard.ConstData.ChipRegisterGroups == null || scanboard.ConstData.ChipRegisterGroups.Length == 0)
                return null;
            var regGroups = scanboard.ConstData.ChipRegisterGroups;
            // Each group becomes one 8-byte frame built by GetSendDataBytes, laid out at i × 8.
            byte[] dataBytes = new byte[regGroups.Length * 8];
            for (int i = 0; i < regGroups.Length; i++)
            {
                // The group index is passed as the register address, and only its low four bits
                // survive in the frame.
                byte[] OneSendData = GetSendDataBytes(i, GetValue(regGroups[i]));
                // Copies the whole frame; bytes 6 and 7 of each frame are always zero.
                System.Array.Copy(OneSendData, 0, dataBytes, i * 8, OneSendData.Length);
            }

            return dataBytes;
        }

        /// <summary>
        /// 获取MY9758A驱动芯片寄存器8组数据
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetMY9758ACroupsBytes(ReceiverCard scanboard)
        {
            //这里需要处理组6和组7的数据，屏蔽纯绿数据是判断the Register[96] and Register[112];  is not ZERO,where setting 2,2,2
            int specialStart = 2;
            // specialRegCount is 4 and specialStart is 2, so groups 2 to 5 go to slots 0 to 3 and
            // group 8 goes to slot 8 − 4 = 4.
            int specialRegCount = 9 - 5;//4
            // (9 − 4) × 8 = 40 bytes, which is room for five groups.
            byte[] regvalue = new byte[(9 - specialRegCount) * 8];
            // The branch depends on UIntOperation.GetBitsValue(group 6 Blue, 15, 8): a non-zero
            // result sends group 8 as it is; zero puts group 2's values into group 8's slot.
            if (UIntOperation.GetBitsValue(scanboard.ConstData.ChipRegisterGroups[6].Blue, 15, 8) != 0)
            {
                // i runs from 2 to 8 and skips 6 and 7, giving 2, 3, 4, 5 and 8: five groups that
                // fill the 40 bytes.
                for (int i = specialStart; i < 9; i++)
                {
                    if (!(i == 6 || i == 7))
                    {
                        CopyMY9758AGroupBytes(scanboard.ConstData, specialStart, specialRegCount, regvalue, i);
                    }
                }
            }
            else
            {
                for (int i = specialStart; i < 9; i++)
                {
                    if (!(i == 6 || i == 7))
                    {
                        // Both branches fill slots 0 to 3 the same way and differ only in what
                        // goes into slot 4.
                        CopyMY9758AGroupBytesWithGroup2AsGroup8(scanboard.ConstData, specialStart, specialRegCount, regvalue, i);
                    }
                }
            }

            return regvalue;
        }

        /// <summary>
        /// 获取MBI5864驱动芯片寄存器8组数据
        /// </summary>
        /// <param name="scanboard"></param>
        /// <returns></returns>
        public static byte[] GetMBI5864CroupsBytes(ReceiverCard scanboard)
        {
            // The same guard as GetICND2076CroupsBytes: a null board, a null group array or an
            // empty one gives null.
            if (scanboard == null || scanboard.ConstData.ChipRegisterGroups == null || scanboard.ConstData.ChipRegisterGroups.Length == 0)
                return null;
            var regGroups = scanboard.ConstData.ChipRegisterGroups;
            byte[] dataBytes = new byte[regGroups.Length * 8];
            for (int i = 0; i < scanboard.ConstData.ChipRegisterGroups.Length; i++)
            {
                // Groups 0 and 1 swap places: (1 − i) × 8 puts group 0 at bytes 8 to 15 and group
                // 1 at bytes 0 to 7.
                if (i == 0 || i == 1)
                {
                    dataBytes[(1 - i) * 8] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red >> 8) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 2] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green >> 8) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 4] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue >> 8) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 6] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed) & 0x00ff);
                    dataBytes[(1 - i) * 8 + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed >> 8) & 0x00ff);
                }
                else
                {
                    // Groups from 2 upward keep their own position, i × 8, as Red, Green, Blue and
                    // VRed with the low byte first.
                    dataBytes[i * 8] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red) & 0x00ff);
                    dataBytes[i * 8 + 1] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Red >> 8) & 0x00ff);
                    dataBytes[i * 8 + 2] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green) & 0x00ff);
                    dataBytes[i * 8 + 3] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Green >> 8) & 0x00ff);
                    dataBytes[i * 8 + 4] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue) & 0x00ff);
                    dataBytes[i * 8 + 5] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].Blue >> 8) & 0x00ff);
                    dataBytes[i * 8 + 6] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed) & 0x00ff);
                    dataBytes[i * 8 + 7] = (byte)((scanboard.ConstData.ChipRegisterGroups[i].VRed >> 8) & 0x00ff);
                }
            }

            return dataBytes;
        }

        /// <summary>
        /// MY9758A判断特殊组
        /// </summary>
        /// <param name="receiverConstData"></param>
        /// <param name="specialStart"></param>
        /// <param name="specialRegCount"></param>
        /// <param name="regvalue"></param>
        /// <param name="i"></param>
        private static void CopyMY9758AGroupBytesWithGroup2AsGroup8(ReceiverCardConstData receiverConstData, int specialStart, int specialRegCount, byte[] regvalue, int i)
        {
            // Slot 4 (bytes 32 to 39) is filled from group 2 instead of group 8, so group 2's
            // values appear twice in the output.
            if (i == 8)
            {
                regvalue[(i - specialRegCount) * 8] = (byte)(receiverConstData.ChipRegisterGroups[2].Red);
                regvalue[(i - specialRegCount) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[2].Red >> 8);
                regvalue[(i - specialRegCount) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[2].Green);
                regvalue[(i - specialRegCount) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[2].Green >> 8);
                regvalue[(i - specialRegCount) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[2].Blue);
                regvalue[(i - specialRegCount) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[2].Blue >> 8);
                regvalue[(i - specialRegCount) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[2].VRed);
                regvalue[(i - specialRegCount) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[2].VRed >> 8);
            }
            else
            {
                // Groups 2 to 5 map to slots 0 to 3 through i − specialStart.
                regvalue[(i - specialStart) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialStart) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);
                regvalue[(i - specialStart) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialStart) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);
                regvalue[(i - specialStart) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialStart) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);
                regvalue[(i - specialStart) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialStart) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
        }
        /// <summary>
        /// Identical to the Group2AsGroup8 variant except that, for i equal to 8, group 8's own
        /// values fill slot 4.
        /// </summary>
        private static void CopyMY9758AGroupBytes(ReceiverCardConstData receiverConstData, int specialStart, int specialRegCount, byte[] regvalue, int i)
        {
            if (i == 8)
            {
                regvalue[(i - specialRegCount) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialRegCount) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);
                regvalue[(i - specialRegCount) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialRegCount) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);
                regvalue[(i - specialRegCount) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialRegCount) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);
                regvalue[(i - specialRegCount) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialRegCount) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
            else
            {
                regvalue[(i - specialStart) * 8] = (byte)(receiverConstData.ChipRegisterGroups[i].Red);
                regvalue[(i - specialStart) * 8 + 1] = (byte)(receiverConstData.ChipRegisterGroups[i].Red >> 8);
                regvalue[(i - specialStart) * 8 + 2] = (byte)(receiverConstData.ChipRegisterGroups[i].Green);
                regvalue[(i - specialStart) * 8 + 3] = (byte)(receiverConstData.ChipRegisterGroups[i].Green >> 8);
                regvalue[(i - specialStart) * 8 + 4] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue);
                regvalue[(i - specialStart) * 8 + 5] = (byte)(receiverConstData.ChipRegisterGroups[i].Blue >> 8);
                regvalue[(i - specialStart) * 8 + 6] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed);
                regvalue[(i - specialStart) * 8 + 7] = (byte)(receiverConstData.ChipRegisterGroups[i].VRed >> 8);
            }
        }

        /// <summary>
        /// Packs a Red/Green/Blue word triple into an 8-byte frame: the first word carries a 4-bit
        /// register address in bits 8 to 11 and a 4-bit checksum in bits 12 to 15, followed by
        /// Green and Blue; bytes 6 and 7 stay zero.
        /// </summary>
        private static byte[] GetSendDataBytes(int regAddr, ulong regData)
        {
            ushort value = 0;
            byte[] data = new byte[8];

            // Bits 32 to 47 of the value from GetValue are Red.
            value = (ushort)(regData >> 32);
            // Clears bits 8 to 11 of Red and ORs in the address; for example, Red 0x1234 with
            // address 3 gives 0x1034 | 0x0300 = 0x1334.
            value = (ushort)((value & 0xF0FF) | (regAddr << 8));
            // Clears the top nibble, which removes Red's bits 12 to 15 and any address bits above
            // four: 0x1334 becomes 0x0334.
            value &= 0x0FFF;
            data[0] = (byte)value;
            data[1] = (byte)(value >> 8);

            // Bits 16 to 31 give Green, stored low byte first.
            value = (ushort)(regData >> 16);
            data[2] = (byte)value;
            data[3] = (byte)(value >> 8);

            // The low 16 bits give Blue.
            value = (ushort)(regData & 0xFFFF);
            data[4] = (byte)value;
            data[5] = (byte)(value >> 8);

            // The checksum is taken while data[1]'s top nibble is still zero, so the stored
            // checksum does not count itself.
            byte checkSum = CaculatrCheckSum(data);

            // Puts the 4-bit checksum into the high nibble of byte 1, making it bits 12 to 15 of
            // the first word.
            data[1] = (byte)((data[1] & 0x0F) | (checkSum << 4));

            return data;
        }


        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte CaculatrCheckSum(byte[] data)
        {
            // A null array gives 0.
            byte sum = 0;
            if (data == null)
                return sum;
            // XORs both nibbles of every byte, so the result always lies in 0 to 15. For {0x34,
            // 0x03}: 0^4^3 = 7, then 7^3^0 = 4.
            for (int i = 0; i < data.Length; i++)
            {
                //这里注意byte类型
                sum = (byte)(sum ^ (data[i] & 0x0F) ^ ((data[i] & 0xF0) >> 4));
            }

            return sum;
        }

        /// <summary>
        /// 色度测量组数据转为ulong值
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        public static ulong GetValue(RegValueGroup reg)
        {
            // Red goes to bits 32 and up, Green to bits 16 and up, and Blue to the low bits;
            // GetSendDataBytes takes them back out 16 bits at a time.
            return ((ulong)reg.Red << 32) + ((ulong)reg.Green << 16) + (ulong)reg.Blue;
        }

        /// <summary>
        /// 寄存器数据到驱动芯片linshi1地址数据
        /// </summary>
        public static void RegisterTo02Address(ref byte[] data, List<RegisterModel> register, int registerCount)
        {
            //g0
            if (!(registerCount < 1))
            {
                // Each group is written only when registerCount reaches it, and all groups come
                // from the first RegisterModel's Registers array.
                var dataRed = GetOneGroupBytes(0, register[0].Registers);
                // Group 0 goes to bytes 141 to 148 of the caller's buffer, which must be large
                // enough for every offset used.
                System.Array.Copy(dataRed, 0, data, 141, dataRed.Length);
            }
            //g1
            if (!(registerCount < 2))
            {
                var dataGreen = GetOneGroupBytes(1, register[0].Registers);
                // Group 1 goes to offset 234; the offsets are not in rising order, because each
                // group has its own fixed place in the buffer.
                System.Array.Copy(dataGreen, 0, data, 234, dataGreen.Length);
            }
            //g2
            if (!(registerCount < 3))
            {
                var dataBlue = GetOneGroupBytes(2, register[0].Registers);
                // Group 2 goes to offset 113, which lies below group 0's offset.
                System.Array.Copy(dataBlue, 0, data, 113, dataBlue.Length);
            }
            //g3
            if (!(registerCount < 4))
            {
                var dataBlue = GetOneGroupBytes(3, register[0].Registers);
                System.Array.Copy(dataBlue, 0, data, 245, dataBlue.Length);
            }
            //gx
            if (!(registerCount < 5))
            {
                var dataBlue = GetOneGroupBytes(4, register[0].Registers);
                // Groups 4 and 5 copy only 6 bytes (R, G, B) to offsets 344 and 350, so at least
                // 356 bytes are needed when registerCount is 6 or more.
                System.Array.Copy(dataBlue, 0, data, 344, 6);
            }
            //gx
            if (!(registerCount < 6))
            {
                var dataBlue = GetOneGroupBytes(5, register[0].Registers);
                System.Array.Copy(dataBlue, 0, data, 350, 6);
            }
        }

        /// <summary>
        /// 解析设值后芯片读取的数据，解析成界面可用的寄存器
        /// </summary>
        /// <param name="readScanBoardParam"></param>
        /// <param name="register"></param>
        /// <param name="registerCount"></param>
        public static void AnalysisChipRelatedDataToRegister(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, List<RegisterModel> register, int registerCount)
        {
            // Reads from the same offsets that RegisterTo02Address writes to, so the two stay in
            // step: 141, 234, 113, 245, 344 and 350.
            byte[] chipReadData = readScanBoardParam.Address200Data;
            // One 8-byte buffer is reused for every group and overwritten before each conversion.
            var oneByteBuffer = new byte[8];
            //Green
            if (!(registerCount < 1))
            {
                // Group 0 is read from offset 141 into Registers[0], the reverse of the write.
                System.Array.Copy(chipReadData, 141, oneByteBuffer, 0, oneByteBuffer.Length);
                // ReadScanBoardParamHelper.BytesToRegister fills the given Register from the
                // copied bytes.
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[0]);
            }

            //Red
            if (!(registerCount < 2))
            {
                System.Array.Copy(chipReadData, 234, oneByteBuffer, 0, oneByteBuffer.Length);
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[1]);
            }
            //Blue
            if (!(registerCount < 3))
            {
                System.Array.Copy(chipReadData, 113, oneByteBuffer, 0, oneByteBuffer.Length);
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[2]);
            }
            //Blue
            if (!(registerCount < 4))
            {
                System.Array.Copy(chipReadData, 245, oneByteBuffer, 0, oneByteBuffer.Length);
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[3]);
            }
            //commend3
            if (!(registerCount < 5))
            {
                // Groups 4 and 5 copy 6 bytes each, the R, G and B part, from offsets 344 and 350.
                System.Array.Copy(chipReadData, 344, oneByteBuffer, 0, 6);
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[4]);
            }
            //commend4
            if (!(registerCount < 6))
            {
                System.Array.Copy(chipReadData, 350, oneByteBuffer, 0, 6);
                ReadScanBoardParamHelper.BytesToRegister(oneByteBuffer, register[0].Registers[5]);
            }
        }
    }
}
