using System;
using System.IO;
using System.Reflection;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("ChipCommon.Tests.Workspace", "ChipCommon.Tests")]

namespace ChipCommon.Tests
{
    /// <summary>
    /// Runs the tests where the host program runs the library: in the folder that holds ChipCommon.dll,
    /// its Resource folders and its chip catalogue. xunit makes this framework before it looks at any test,
    /// so the host's set-up below comes first.
    /// </summary>
    public class Workspace : XunitTestFramework
    {
        public static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        public Workspace(IMessageSink messageSink)
            : base(messageSink)
        {
            // ConstValue takes its paths from the current directory when it is first touched.
            Environment.CurrentDirectory = BaseDirectory;
            // The library finds itself again as BasePath + "\\ChipCommon.dll". Mono keeps one copy of an
            // assembly per path as written, so ChipCommon is loaded under that very path, as on the host.
            Assembly.LoadFrom(BaseDirectory + "\\ChipCommon.dll");
        }

        /// <summary>
        /// Captures what the library writes to standard error (its log and its message boxes) during an action.
        /// </summary>
        public static string StandardError(Action action)
        {
            TextWriter previous = Console.Error;
            var writer = new StringWriter();
            Console.SetError(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(previous);
            }
            return writer.ToString();
        }
    }
}
