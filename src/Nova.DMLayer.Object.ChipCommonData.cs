namespace Nova.DMLayer.Object.ChipCommonData
{
    /// <summary>
    /// The current gain of the three colours.
    /// </summary>
    public class GainInfo
    {
        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }
    }
}
