// Replacement for the host's chip manager (Nova.DMLayer.Object.ChipManager): it runs a chip's script with Jint.
using Jint;
using Nova.DMLayer.Common;
using System;
using System.IO;

namespace Nova.DMLayer.Object.ChipManager
{
    public class ChipManager
    {
        /// <summary>
        /// Runs the named function of the chip's script, Resource\ChipLib\&lt;name&gt;_Dic\&lt;name&gt;.js under
        /// the current directory, with the arguments, and returns its result.
        /// </summary>
        public object CallToJs(ModuleChipType chip, string function, object[] args)
        {
            string name = chip;
            string script = Path.Combine(Environment.CurrentDirectory, "Resource", "ChipLib", name + "_Dic", name + ".js");
            var engine = new Engine();
            engine.Execute(File.ReadAllText(script));
            return engine.Invoke(function, args).ToObject();
        }
    }
}
