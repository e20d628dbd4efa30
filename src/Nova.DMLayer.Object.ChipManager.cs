using Common.Public.Enums;
using Jint;
using Jint.Native.Json;
using System;
using System.IO;

namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// Runs the chip scripts, Chips/&lt;chip name&gt;.js beside the assembly.
    /// </summary>
    public class ChipManager
    {
        public static ChipManager Instance { get; } = new ChipManager();

        /// <summary>
        /// Calls a function of the chip's script and returns the JSON text of its result; null when
        /// the chip has no script.
        /// </summary>
        public object CallToJs(ModuleChipType chip, string function, object[] args)
        {
            string scriptPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Chips", (string)chip + ".js");
            if (!File.Exists(scriptPath))
            {
                return null;
            }
            Engine engine = new Engine().Execute(File.ReadAllText(scriptPath));
            return new JsonSerializer(engine).Serialize(engine.Invoke(function, args ?? new object[0])).ToString();
        }
    }

    /// <summary>
    /// A driver chip's base properties.
    /// </summary>
    public class ChipBaseProp
    {
        /// <summary>
        /// True when the chip's xBit data is valid at the low level.
        /// </summary>
        public bool HighOrLowEffective { get; set; }
    }
}
