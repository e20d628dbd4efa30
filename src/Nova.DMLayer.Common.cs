namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The driver chip version stored on the receiving card.
    /// </summary>
    public class ChipLibCardVersion
    {
        public int MainVer { get; set; }

        public int SubVer { get; set; }

        public int Revision { get; set; }
    }
}
