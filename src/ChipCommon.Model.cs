using Frame.Utilities.Helper;
using Nova.DMLayer.Object.ChipCommonData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace ChipCommon.Model
{
    /// <summary>
    /// One entry of the chip catalogue. A variant has its own GroupCode and a DriverTypePro other
    /// than 0; its ChipCode is the main chip's.
    /// </summary>
    public class ChipConfig
    {
        public int ChipCode { get; set; }

        public int GroupCode { get; set; }

        public int DriverTypePro { get; set; }

        public string ChipDisplayName { get; set; }

        public ChipVersion ChipVersion { get; set; }
    }

    /// <summary>
    /// A driver version of a chip and its sub-versions.
    /// </summary>
    public class ChipVersion
    {
        public int ChipID { get; set; }

        public int Version { get; set; }

        public bool IsFirstVer { get; set; }

        public List<SubVersionInfo> SubVers { get; set; }
    }

    public class SubVersionInfo
    {
        /// <summary>
        /// A language key in the catalogue; the text for it in a ChipsVersionInfo.
        /// </summary>
        public string Notice { get; set; }

        public int Revision { get; set; }

        public int Version { get; set; }
    }

    public class ChipsVersionInfo
    {
        public List<ChipVersion> ChipsVersion { get; set; }

        public bool IsSupport { get; set; }
    }

    /// <summary>
    /// The chip catalogue, read once from Chips/ChipConfig.json beside the assembly.
    /// </summary>
    public class ArrayChipMarker
    {
        public static ArrayChipMarker Instance { get; } = new ArrayChipMarker();

        private List<ChipConfig> chipInfo;

        public List<ChipConfig> GetChipInfo()
        {
            if (chipInfo == null)
            {
                chipInfo = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Chips", "ChipConfig.json")).ToObject<List<ChipConfig>>();
            }
            return chipInfo;
        }
    }

    /// <summary>
    /// The driver chip version a caller gives.
    /// </summary>
    public class ChipLibVersion
    {
        public int MainVer { get; set; }

        public int SubVer { get; set; }

        public int Revision { get; set; }
    }

    /// <summary>
    /// A chip's default gain, as its script gives it.
    /// </summary>
    public class DefaultGain : GainInfo
    {
    }

    /// <summary>
    /// One register page of a chip.
    /// </summary>
    public class ChipRegister
    {
        public UserControl UC_Resister { get; set; }
    }
}
