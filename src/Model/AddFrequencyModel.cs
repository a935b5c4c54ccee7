/*
 * Represents one frequency entry, either a fixed value or a min-max range, for display in a list
 * with a status icon. ShowText formats the numbers, ToString reuses it, and setting Isimport
 * refreshes the State image.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using System;
using System.Windows.Media.Imaging;

namespace ChipCommon.Model
{
    [Serializable]
    public class AddFrequencyModel : ViewModelBase
    {
        public FrequencyTypeEnum FrequencyType { get; set; }

        public float FixedValue { get; set; }

        public float RangeValueMin { get; set; }

        public float RangeValueMax { get; set; }

        private string showText;

        public string ShowText
        {
            get
            {
                // The getter recomputes the text on each read, so a value set through the setter
                // only lasts until the next read. FixedValue 50.004 gives "50.00 Hz"; any
                // non-Fixed type with 47.5 and 60 gives "47.50-60.00 Hz". The decimal separator
                // follows the current culture.
                if (FrequencyType == FrequencyTypeEnum.Fixed)
                {
                    showText = Math.Round(FixedValue, 2).ToString("F2") + " Hz";
                }
                else
                {
                    showText = Math.Round(RangeValueMin, 2).ToString("F2") + "-" + Math.Round(RangeValueMax, 2).ToString("F2") + " Hz";
                }

                return showText;
            }
            set
            {
                showText = value;
                RaisePropertyChanged("ShowText");
            }
        }

        private bool? isimport = null;
        /// <summary>
        /// true 表示上传成功  false 表示上传失败
        /// </summary>
        public bool? Isimport
        {
            get { return isimport; }
            set
            {
                isimport = value;
                // Raises State rather than Isimport, so bindings to the icon refresh.
                this.RaisePropertyChanged("State");
            }
        }

        [JsonIgnore]
        public BitmapImage State
        {
            get
            {
                // null shows the warning image, true the success image and false the failure
                // image. A new BitmapImage is created on each read.
                if (Isimport == null)
                {
                    return new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_warning.png", UriKind.Relative));
                }
                else
                {
                    if (Isimport == true)
                        return new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_success.png", UriKind.Relative));
                    else
                        return new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_fail.png", UriKind.Relative));
                }
            }
        }

        public override string ToString()
        {
            return ShowText;
        }
    }
}
