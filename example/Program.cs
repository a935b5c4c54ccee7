using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using FourthGenProtocolLib;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;
using ThirdGenProtocolLib;

namespace ChipCommon.Example
{
    /// <summary>
    /// Uses the library as the host program does: lists the enabled driver chips of the chip catalogue, reads a
    /// frequency header back into its scene, writes a register field and builds the packets that send it.
    /// Arguments: [header hex] [channel] [register index] [high bit] [low bit] [value hex]; sample values
    /// stand in for those not given.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The host runs the library from its own folder, where ConstValue and the chip catalogue look.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string header = Argument(args, 0, "0302A0252605CA1F");
            var channel = (RGBType)Enum.Parse(typeof(RGBType), Argument(args, 1, "RGB"), true);
            ushort index = ushort.Parse(Argument(args, 2, "1"));
            byte highBit = byte.Parse(Argument(args, 3, "7"));
            byte lowBit = byte.Parse(Argument(args, 4, "4"));
            uint value = Convert.ToUInt32(Argument(args, 5, "A"), 16);

            Console.WriteLine("Enabled driver chips:");
            foreach (ChipConfig chip in ArrayChipMarker.Instance.GetChipInfo())
            {
                Console.WriteLine("  " + chip.ChipDisplayName + " (" + chip.ChipName + ", code " + chip.ChipCode + ")");
            }

            byte[] headData = new byte[32];
            byte[] given = Enumerable.Range(0, header.Length / 2).Select(i => Convert.ToByte(header.Substring(i * 2, 2), 16)).ToArray();
            Array.Copy(given, headData, Math.Min(given.Length, headData.Length));
            AddFrequencyModel scene;
            bool accepted = ReadScanBoardParamHelper.VertifyAutoFre3Head(headData, out scene) || ReadScanBoardParamHelper.VertifyAutoFre2Head(headData, out scene);
            Console.WriteLine("Frequency header " + header + ": " + (accepted ? scene.ShowText : "rejected"));

            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = new[] { new RegValueGroup(), new RegValueGroup() };
            var registers = new List<Register> { new Register { R = 0, G = 0, B = 0 }, new Register { R = 0, G = 0, B = 0 } };
            WriteRegisterHelper.SaveRegister(card, registers, channel, index, highBit, lowBit, value);
            Console.WriteLine("Register " + index + " " + channel + " bits " + highBit + ".." + lowBit + " = 0x" + value.ToString("X") + ":");

            var equipment = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance;
            equipment.SelectedEquipmentConnectionMode = EquipmentConnectionMode.NetMaster;
            var v3 = (PackageRequestV3)ChipRegisterHelper.GetSpecialGroupPackage(registers);
            Console.WriteLine("  V3 packet to 0x" + v3.ScanboardAddr.ToString("X8") + ": " + BitConverter.ToString(v3.DataThree));
            equipment.SelectedEquipmentConnectionMode = EquipmentConnectionMode.USB;
            var v4 = (PackageRequestV4)ChipRegisterHelper.GetSpecialGroupPackage(registers);
            Console.WriteLine("  V4 packet to tag " + v4.TagAddr + ": " + BitConverter.ToString(v4.DataFour));
        }

        private static string Argument(string[] args, int position, string sample)
        {
            return args.Length > position ? args[position] : sample;
        }
    }
}
