using ThirdGenProtocolLib.LCTDelegate;

namespace ScanBoardAccessor
{
    /// <summary>
    /// Hands packages to the caller's SendDelegate.
    /// </summary>
    public class DataAccessor
    {
        public SendDelegate LCTSendDele { get; set; }

        /// <summary>
        /// False when no delegate is set or the delegate reports a failure.
        /// </summary>
        public bool SendData(byte[] data)
        {
            return LCTSendDele != null && LCTSendDele(data);
        }
    }
}
