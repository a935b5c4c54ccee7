/*
 * Connects a list of chip registers with a property panel whose DataContext implements
 * IUCPropertyNotify. The panel sends batches of bit-field edits through its UCPropertyNotify
 * delegate, and RegisterModel writes them into the matching register channels. Each Register
 * setter then calls its ActionValue callbacks, which AddRegister points at the panel's
 * SetUCPropertyValue so the panel sees the new value. UC_Resister must be set before Init and
 * AddRegister, and Registers must be assigned before either path runs. ClearReference detaches the
 * panel again.
 */
using ChipCommon.Interfaces;
using Commom.Helper;
using Common.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Nova.PDLayer.Plugins.ChipCommon;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ChipCommon.Model
{
    [System.Serializable]
    public class RegisterModel
    {
        /// <summary>
        /// Left out of JSON, so only Registers is persisted.
        /// </summary>
        [JsonIgnore]
        public UserControl UC_Resister { get; set; }

        /// <summary>
        /// The constructor does not create this list; it stays null until assigned or deserialized.
        /// </summary>
        public List<Register> Registers { get; set; }

        public RegisterModel()
        {

        }

        /// <summary>
        /// 使用Share芯片属性面板。必须在ChipModle初始化后调用
        /// </summary>
        public void Init()
        {
            if (UC_Resister != null)
            {
                // The hard cast throws InvalidCastException when the DataContext lacks
                // IUCPropertyNotify. Removing the handler before adding it keeps repeated Init
                // calls to a single subscription.
                var dataContext = (IUCPropertyNotify)UC_Resister.DataContext;
                dataContext.UCPropertyNotify -= UCPropertyNotifyEvent;
                dataContext.UCPropertyNotify += UCPropertyNotifyEvent;
            }
        }

        public void ClearReference()
        {
            var data = UC_Resister;
            if (data == null) return;
            var dataContext = data.DataContext as IUCPropertyNotify;
            if (dataContext == null) return;
            // Unsubscribes before releasing elements, so a released panel no longer writes into
            // Registers. UC_Resister itself keeps its reference.
            dataContext.UCPropertyNotify -= UCPropertyNotifyEvent;

            var childs = data.GetVisualChilds<FrameworkElement>();
            foreach (FrameworkElement item in childs)
            {
                FrameworkElementHelper.ReleseElement(item);
            }
            FrameworkElementHelper.ReleseElement(data);
        }

        /// <summary>
        /// 修改寄存器值
        /// </summary>
        /// <param name="register"></param>
        private void UCPropertyNotifyEvent(List<UCPropertyNotifyModel> register)
        {
            if (register == null || register.Count == 0)
            {
                return;
            }
            // Items apply in order, so a later item for the same register and bits overwrites an
            // earlier one. Index must be non-negative, because a negative one passes both range
            // checks and the list indexer throws ArgumentOutOfRangeException.
            foreach (var item in register)
            {
                // An out-of-range index drops that item only; later items in the batch still apply.
                if (item.Index > Registers.Count - 1) { continue; }
                if (item.RGBType == RGBType.R)
                {
                    if (item.Index < Registers.Count)
                    {
                        // The casts truncate unchecked: StartBitIndex and EndBitIndex become bytes
                        // and Value a ushort, so a Value of 70000 is written as 4464. The
                        // assignment goes through the R setter, which calls the callbacks only if
                        // the value changed.
                        Registers[item.Index].R = UIntOperation.SetBitsValue(Registers[item.Index].R, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
                else if (item.RGBType == RGBType.G)
                {
                    if (item.Index < Registers.Count)
                    {
                        Registers[item.Index].G = UIntOperation.SetBitsValue(Registers[item.Index].G, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
                else if (item.RGBType == RGBType.B)
                {
                    if (item.Index < Registers.Count)
                    {
                        Registers[item.Index].B = UIntOperation.SetBitsValue(Registers[item.Index].B, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
                else if (item.RGBType == RGBType.V)
                {
                    if (item.Index < Registers.Count)
                    {
                        Registers[item.Index].V = UIntOperation.SetBitsValue(Registers[item.Index].V, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
                else if (item.RGBType == RGBType.None)
                {
                    if (item.Index < Registers.Count)
                    {
                        // Writes nothing; Action invokes only ActionValue, to push the current
                        // register back to the panel.
                        Registers[item.Index].Action();
                    }
                }
                else if (item.RGBType == RGBType.RGB)
                {
                    if (item.Index < Registers.Count)
                    {
                        // Each channel assignment runs its own setter, so one RGB item can call
                        // each callback up to three times.
                        Registers[item.Index].R = UIntOperation.SetBitsValue(Registers[item.Index].R, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                        Registers[item.Index].G = UIntOperation.SetBitsValue(Registers[item.Index].G, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                        Registers[item.Index].B = UIntOperation.SetBitsValue(Registers[item.Index].B, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
                else
                {
                    // Reached for All and for any RGBType value not tested above; V is written
                    // along with R, G and B.
                    if (item.Index < Registers.Count)
                    {
                        Registers[item.Index].R = UIntOperation.SetBitsValue(Registers[item.Index].R, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                        Registers[item.Index].G = UIntOperation.SetBitsValue(Registers[item.Index].G, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                        Registers[item.Index].B = UIntOperation.SetBitsValue(Registers[item.Index].B, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                        Registers[item.Index].V = UIntOperation.SetBitsValue(Registers[item.Index].V, (byte)item.StartBitIndex, (byte)item.EndBitIndex, (ushort)item.Value);
                    }
                }
            }
        }

        public void AddRegister(Register r)
        {
            // ActionValue is replaced only when a panel is attached. Registers added earlier, or
            // without a panel, get no ActionValue and don't update the panel.
            if (UC_Resister != null)
            {
                r.ActionValue = ((IUCPropertyNotify)UC_Resister.DataContext).SetUCPropertyValue;
            }
            Registers.Add(r);
        }
    }

    [System.Serializable]
    public class Register : ViewModelBase
    {
        /// <summary>
        /// ActionValue and ActionValue2 are fields and ActionValue3 is a property. All three are
        /// left out of JSON and run, in that order, after any channel change.
        /// </summary>
        [JsonIgnore]
        public System.Action<Register> ActionValue;

        /// <summary>
        /// 临时使用的代理
        /// </summary>
        [JsonIgnore]
        public System.Action<Register> ActionValue2;

        [JsonIgnore]
        public System.Action<Register> ActionValue3 { get; set; }

        private int index;
        /// <summary>
        /// Setting Index also rewrites IndexMsg, e.g. Index 5 gives IndexMsg "5".
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                Set(ref index, value);
                IndexMsg = Index.ToString();
            }
        }

        private string indexMsg;
        public string IndexMsg
        {
            get { return indexMsg; }
            set { Set(ref indexMsg, value); }
        }

        /// <summary>
        /// R, G and B start at 99999 and V at 0, so a first write of 0 to V calls no callback while
        /// a first write of 0 to R does.
        /// </summary>
        private uint r = 99999;
        public uint R
        {
            get { return r; }
            set
            {
                // Each channel setter returns early on an equal value, so neither PropertyChanged
                // nor the callbacks run. Callbacks run after the field is set.
                if (value == r) return;
                Set(ref r, value);
                ActionValue?.Invoke(this);
                ActionValue2?.Invoke(this);
                ActionValue3?.Invoke(this);
            }
        }

        private uint g = 99999;
        public uint G
        {
            get { return g; }
            set
            {
                if (value == g) return;
                Set(ref g, value);
                ActionValue?.Invoke(this);
                ActionValue2?.Invoke(this);
                ActionValue3?.Invoke(this);
            }
        }

        private uint b = 99999;
        public uint B
        {
            get { return b; }
            set
            {
                if (value == b) return;
                Set(ref b, value);
                ActionValue?.Invoke(this);
                ActionValue2?.Invoke(this);
                ActionValue3?.Invoke(this);
            }
        }

        private uint v = 0;
        public uint V
        {
            get { return v; }
            set
            {
                if (value == v) return;
                Set(ref v, value);
                ActionValue?.Invoke(this);
                ActionValue2?.Invoke(this);
                ActionValue3?.Invoke(this);
            }
        }

        public void Action()
        {
            // Calls only ActionValue, and does so even when no value changed; ActionValue2 and
            // ActionValue3 are not called.
            ActionValue?.Invoke(this);
        }

        /// <summary>
        /// 是否在界面上显示,默认显示
        /// </summary>
        private bool isShowInUI = true;
        public bool IsShowInUI
        {
            get { return isShowInUI; }
            set
            {
                Set(ref isShowInUI, value);
            }
        }

        // 自动扫描
        public bool IsScan02Reg { get; set; } = false;

        private string _RDesc;
        public string RDesc
        {
            get { return _RDesc; }
            set { Set(ref _RDesc, value); }
        }

        private string _GDesc;
        public string GDesc
        {
            get { return _GDesc; }
            set { Set(ref _GDesc, value); }
        }

        private string _BDesc;
        public string BDesc
        {
            get { return _BDesc; }
            set { Set(ref _BDesc, value); }
        }
    }

    /// <summary>
    /// Index and RegisterValue raise PropertyChanged through Set only when the value changes.
    /// </summary>
    public class CodeRegister : GalaSoft.MvvmLight.ViewModelBase
    {
        private int index;
        public int Index
        {
            get { return index; }
            set { Set(ref index, value); }
        }

        /// <summary>
        /// 寄存器的值
        /// </summary>
        private int registerValue;
        public int RegisterValue
        {
            get { return registerValue; }
            set { Set(ref registerValue, value); }
        }

    }

    public class KeyAndValue
    {
        public object Value { get; set; }

        public int Key { get; set; }

        public string DispalyName { get; set; }

        /// <summary>
        /// List controls that call ToString show DispalyName.
        /// </summary>
        public override string ToString()
        {
            return DispalyName;
        }
    }
}
