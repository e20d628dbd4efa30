namespace Nova.DMLayer.Object.DeviceManager
{
    /// <summary>
    /// The way to the receiving card: the data accessor and the protocol command that sends through it.
    /// </summary>
    public class SendScanBoardParameters
    {
        public static SendScanBoardParameters Instance { get; } = new SendScanBoardParameters();

        public object Accessor { get; set; }

        public object Param { get; set; }
    }
}
