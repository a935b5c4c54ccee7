// Plain stand-ins for the host's protocol packets and connection settings (ProtocalLibComomon,
// ThirdGenProtocolLib, FourthGenProtocolLib, Nova.DMLayer.Common.Data, SI.ControllerMode): data holders only.
using SI.ControllerMode.Equipment;

namespace ProtocalLibComomon
{
    public interface IPackage
    {
    }
}

namespace ThirdGenProtocolLib
{
    public class PackageRequestV3 : ProtocalLibComomon.IPackage
    {
        public byte[] DataThree { get; set; }

        public uint ScanboardAddr { get; set; }

        public int ScanBoardIndex { get; set; }

        public int SleepTime { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }
    }
}

namespace FourthGenProtocolLib
{
    public class PackageRequestV4 : ProtocalLibComomon.IPackage
    {
        public byte[] DataFour { get; set; }

        public uint TagAddr { get; set; }

        public int Offset { get; set; }

        public int SleepTime { get; set; }
    }
}

namespace Nova.DMLayer.Common.Data
{
    public class PackageRequest
    {
        public byte[] DataFour { get; set; }

        public uint TagAddr { get; set; }

        public int Offset { get; set; }

        public int SleepTime { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }
    }
}

namespace SI.ControllerMode.Equipment
{
    public enum EquipmentConnectionMode
    {
        USB,
        NetSlave,
        ColorfulRCard,
        NetMaster
    }
}

namespace SI.ControllerMode
{
    /// <summary>
    /// How the host reaches the cards; the host sets it.
    /// </summary>
    public class SelectedEquipmentManager
    {
        public EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; }
    }
}
