// Plain stand-ins for the host program's log, language packs, dialogs and WPF helpers. There is no host here:
// logs and messages go to standard error, texts come back untranslated, and no one can answer a dialog.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Common.Log
{
    public enum ErrLevel
    {
        Error,
        Exception
    }

    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; }
    }

    public static class LogHelper
    {
        public static void WriteLog(MsgInfo msgInfo)
        {
            Console.Error.WriteLine("[" + msgInfo.ErrLevel + "] " + msgInfo.Caption + ": " + msgInfo.Content);
        }
    }
}

namespace Nova.SampleFrameWork.Log
{
    public class DefaultLogger
    {
        public static DefaultLogger Instance { get; } = new DefaultLogger();

        public void Log(string source, string message)
        {
            Console.Error.WriteLine(source + ": " + message);
        }
    }
}

namespace LangStrResource
{
    public static class ModeBase
    {
        /// <summary>
        /// No language packs here: the text comes back as given.
        /// </summary>
        public static string GetLangStrEx(string text, string key)
        {
            return text;
        }
    }
}

namespace Controls.MessageBox
{
    public enum NovaMessageBoxImage
    {
        Error
    }

    /// <summary>
    /// Prints the message; nobody can answer, so Show returns false.
    /// </summary>
    public static class NovaMessageBox
    {
        public static bool Show(string message, NovaMessageBoxImage image)
        {
            Console.Error.WriteLine(image + ": " + message);
            return false;
        }

        public static bool ShowError(string message)
        {
            return Show(message, NovaMessageBoxImage.Error);
        }

        /// <summary>
        /// Declared last: its signature names a WPF type (see README).
        /// </summary>
        public static bool Show(string caption, string message, MessageBoxButton button)
        {
            Console.Error.WriteLine(caption + ": " + message);
            return false;
        }
    }
}

namespace Common.Controls
{
    public static class VisualTreeExtension
    {
        /// <summary>
        /// Every descendant of the element in the visual tree that is a T.
        /// </summary>
        public static List<T> GetVisualChilds<T>(this DependencyObject parent) where T : DependencyObject
        {
            var childs = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                {
                    childs.Add(match);
                }
                childs.AddRange(child.GetVisualChilds<T>());
            }
            return childs;
        }
    }
}

namespace Commom.Helper
{
    public static class FrameworkElementHelper
    {
        /// <summary>
        /// Drops the element's data context and bindings.
        /// </summary>
        public static void ReleseElement(FrameworkElement element)
        {
            element.DataContext = null;
            BindingOperations.ClearAllBindings(element);
        }
    }
}

namespace Nova.SampleFrameWork.UI.Wpf
{
    public enum EnumNumberTypes
    {
    }

    public enum VerifyModeEnum
    {
        Numeric
    }

    public enum ChipMode
    {
        Receiver
    }
}
