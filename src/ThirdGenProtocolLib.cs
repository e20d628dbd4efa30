using ScanBoardAccessor;

namespace ThirdGenProtocolLib
{
    /// <summary>
    /// Sends protocol packages through its data accessor.
    /// </summary>
    public class ProtocolLibV3Command
    {
        public DataAccessor dataAccessor;

        public bool SendData(byte[] data)
        {
            return dataAccessor.SendData(data);
        }
    }
}
