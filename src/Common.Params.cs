/*
 * Holds the module the smart-setting wizard describes, step by step.
 * DriverChip.FilledModuleInfoToScanBoardProperty reads the next-step instance to fill the card's
 * module 0.
 */
using Common.Public.Enums;

namespace Common.Params
{
    /// <summary>
    /// The module the smart-setting wizard describes, step by step.
    /// </summary>
    public class AutoSetStepParam
    {
        public ModuleChipType ChipType { get; set; }

        public byte DriverTypePro { get; set; }

        public byte DecodeTypePro { get; set; }

        public ModuleDecodeType DecodeType { get; set; }

        public int ScrDriveType { get; set; }

        public int SerialColorNum { get; set; }

        public int SerialDotsNumPerColor { get; set; }

        public int PixColsInMod { get; set; }

        public int PixRowsInMod { get; set; }

        public int ChipNumPerColor { get; set; }

        public int TotalPointInTable { get; set; }

        /// <summary>
        /// A ScanType of 0 is read as 1 there. With 32 rows and 64 columns, a ScanType of 8 gives 4
        /// data groups and 512 points.
        /// </summary>
        public int ScanType { get; set; }

        public int ChannelIndex { get; set; }

        public string Author { get; set; }

        public string ModuleName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// A member-wise copy.
        /// </summary>
        public AutoSetStepParam Clone()
        {
            // The copy shares only the ChipType reference, and ModuleChipType cannot be changed,
            // so the copy and the original stay independent.
            return (AutoSetStepParam)MemberwiseClone();
        }
    }
}
