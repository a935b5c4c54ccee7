/*
 * Writes a bit field into per-chip register values held in two places: the receiver card's
 * ChipRegisterGroups and a List<Register> shown to the user. SaveRegister calls the card writer
 * and then the list writer with the same index, bit range and value. Each writer checks its own
 * bounds and bit order and returns null without changing anything when a check fails, so one copy
 * can be updated while the other stays as it was. The RGBType picks which colour channels change.
 * SetRegDefaultValue fills bits 15 to 0 of R, G and B in the list only, through WriteRegister.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using LangStrResource;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using System.Collections.Generic;
using System.Linq;

namespace ChipCommon.Helper
{
    /// <summary>
    /// 写入寄存器工具类
    /// </summary>
    public static class WriteRegisterHelper
    {
        /// <summary>
        /// 保存寄存器
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="registers"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        public static void SaveRegister(ReceiverCard receiverCard, List<Register> registers, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            //把寄存器赋值到底层数据
            WriteReceiverRegister(receiverCard, rGBType, index, startBit, endBit, value);

            //把寄存器赋值到实体显示对象
            WriteRegister(registers, rGBType, index, startBit, endBit, value);
        }

        /// <summary>
        /// 把寄存器赋值到底层数据
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RegValueGroup[] WriteReceiverRegister(ReceiverCard receiverCard, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // index must be below the number of groups on the card. A null card or an index past
            // the end returns null without writing.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterGroups.Count() <= index)
            {
                return null;
            }
            // startBit is the high end of the range and endBit the low end, so startBit must be at
            // least endBit. For example, 15 and 0 cover sixteen bits, while 0 and 15 are rejected
            // with null.
            if (startBit < endBit)
            {
                return null;
            }

            // Each chosen channel is read, passed through SetBitsValue with the same range and
            // value, and stored back into the group at index.
            switch (rGBType)
            {
                case RGBType.R:
                    receiverCard.ConstData.ChipRegisterGroups[index].Red = receiverCard.ConstData.ChipRegisterGroups[index].Red.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.G:
                    receiverCard.ConstData.ChipRegisterGroups[index].Green = receiverCard.ConstData.ChipRegisterGroups[index].Green.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.B:
                    receiverCard.ConstData.ChipRegisterGroups[index].Blue = receiverCard.ConstData.ChipRegisterGroups[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
                // V updates the VRed member of the card group.
                case RGBType.V:
                    receiverCard.ConstData.ChipRegisterGroups[index].VRed = receiverCard.ConstData.ChipRegisterGroups[index].VRed.SetBitsValue(startBit, endBit, value);
                    break;
                // RGB writes the three colour members and leaves VRed alone.
                case RGBType.RGB:
                    receiverCard.ConstData.ChipRegisterGroups[index].Red = receiverCard.ConstData.ChipRegisterGroups[index].Red.SetBitsValue(startBit, endBit, value);
                    receiverCard.ConstData.ChipRegisterGroups[index].Green = receiverCard.ConstData.ChipRegisterGroups[index].Green.SetBitsValue(startBit, endBit, value);
                    receiverCard.ConstData.ChipRegisterGroups[index].Blue = receiverCard.ConstData.ChipRegisterGroups[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
                // Any other RGBType value writes all four members, VRed included.
                default:
                    receiverCard.ConstData.ChipRegisterGroups[index].Red = receiverCard.ConstData.ChipRegisterGroups[index].Red.SetBitsValue(startBit, endBit, value);
                    receiverCard.ConstData.ChipRegisterGroups[index].Green = receiverCard.ConstData.ChipRegisterGroups[index].Green.SetBitsValue(startBit, endBit, value);
                    receiverCard.ConstData.ChipRegisterGroups[index].Blue = receiverCard.ConstData.ChipRegisterGroups[index].Blue.SetBitsValue(startBit, endBit, value);
                    receiverCard.ConstData.ChipRegisterGroups[index].VRed = receiverCard.ConstData.ChipRegisterGroups[index].VRed.SetBitsValue(startBit, endBit, value);
                    break;
            }
            // Returns the card's group array after the write, so a caller can tell a completed
            // write from a rejected call, which returns null.
            return receiverCard.ConstData.ChipRegisterGroups;
        }

        /// <summary>
        /// 把寄存器赋值到实体显示对象
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static List<Register> WriteRegister(List<Register> registers, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // Same bounds rule as the card writer, checked against the list's Count: a null list
            // or an index at or past Count returns null.
            if (registers == null || registers.Count <= index)
            {
                return null;
            }

            if (startBit < endBit)
            {
                return null;
            } 

            // The channel selection mirrors WriteReceiverRegister, with R, G, B and V on the
            // Register item in place of Red, Green, Blue and VRed.
            switch (rGBType)
            {
                case RGBType.R:
                    registers[index].R = registers[index].R.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.G:
                    registers[index].G = registers[index].G.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.B:
                    registers[index].B = registers[index].B.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.V:
                    registers[index].V = registers[index].V.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.RGB:
                    registers[index].R = registers[index].R.SetBitsValue(startBit, endBit, value);
                    registers[index].G = registers[index].G.SetBitsValue(startBit, endBit, value);
                    registers[index].B = registers[index].B.SetBitsValue(startBit, endBit, value);
                    break;
                default:
                    registers[index].R = registers[index].R.SetBitsValue(startBit, endBit, value);
                    registers[index].G = registers[index].G.SetBitsValue(startBit, endBit, value);
                    registers[index].B = registers[index].B.SetBitsValue(startBit, endBit, value);
                    registers[index].V = registers[index].V.SetBitsValue(startBit, endBit, value);
                    break;
            }
            return registers;
        }

        /// <summary>
        /// 设置寄存器默认值
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="redRegValue"></param>
        /// <param name="greenRegValue"></param>
        /// <param name="blueRegValue"></param>
        public static void SetRegDefaultValue(List<Register> registers, int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue)
        {
            // The two lists are paired by position, so the loop writes redRegValue to R,
            // greenRegValue to G and blueRegValue to B. V is never touched.
            List<RGBType> rGBTypes = new List<RGBType> { RGBType.R, RGBType.G, RGBType.B };
            List<ushort> regValues = new List<ushort> { redRegValue, greenRegValue, blueRegValue };
            for (int i = 0; i < regValues.Count; i++)
            {
                // Bits 15 down to 0 span the full ushort value. The result is fed back into
                // registers, so a null from a bad index makes the later calls return null too
                // instead of throwing. A negative index casts to a large ushort, e.g. -1 becomes
                // 65535, and fails the Count check.
                registers = WriteRegister(registers, rGBTypes[i], (ushort)index, 15, 0, regValues[i]);
            }
        }

        /// <summary>
        /// 所有通道设置寄存器默认值
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="regValue"></param>
        public static void SetRegDefaultValue(List<Register> registers, int index, ushort regValue)
        {
            // Uses one value for all three colour channels. For example, 0x1000 is written into
            // bits 15 to 0 of R, G and B of registers[index].
            SetRegDefaultValue(registers, index, regValue, regValue, regValue);
        }
    }
}
