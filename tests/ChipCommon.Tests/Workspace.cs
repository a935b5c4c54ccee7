using System;
using System.IO;
using System.Reflection;

namespace ChipCommon.Tests
{
    /// <summary>
    /// Runs the tests where the host program runs the library: in the folder that holds ChipCommon.dll,
    /// its Resource folders and its chip catalogue. ConstValue reads the current directory once, so every
    /// test class enters here before it touches the library.
    /// </summary>
    public static class Workspace
    {
        public static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>
        /// The library finds itself again as BasePath + "\\ChipCommon.dll". Mono keeps one copy of an assembly
        /// per path as written, so ChipCommon is loaded first under that very path, as on the host.
        /// </summary>
        static Workspace()
        {
            Assembly.LoadFrom(BaseDirectory + "\\ChipCommon.dll");
        }

        public static void Enter()
        {
            Environment.CurrentDirectory = BaseDirectory;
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
