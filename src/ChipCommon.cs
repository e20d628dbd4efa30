using ChipCommon.Interfaces;

namespace ChipCommon
{
    /// <summary>
    /// State shared by the chip controls: the chip the register control shows and whether the
    /// smart-setting wizard is writing its parameters back.
    /// </summary>
    public class ConstValue
    {
        public static ConstValue Instance { get; } = new ConstValue();

        /// <summary>
        /// The chip whose register control is shown; set by ChipFactoryHelper.
        /// </summary>
        public static IChipCommon NowSelectChipCommon { get; set; }

        public bool IsEditing { get; set; }
    }
}
