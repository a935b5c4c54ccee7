/*
 * Lets the user decide support through an OK/Cancel dialog and returns its answer; the chip name
 * passed in is not used.
 */
using ChipCommon.Interfaces;
using Controls.MessageBox;
using System.Windows;

namespace ChipCommon.Instances
{
    public class GetIsSupportFrequencyByMessageBox : IGetIsSupportFrequency
    {
        public bool GetIsSupportFrequency(string chipName)
        {
            return NovaMessageBox.Show("请选择", "是否支持场频自适应？\r\n 确定支持，取消不支持",MessageBoxButton.OKCancel);
        }
    }
}
