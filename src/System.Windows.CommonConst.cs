using Nova.DMLayer.Object.ScanBoard;

namespace System.Windows.CommonConst
{
    /// <summary>
    /// Holds the global receiving card.
    /// </summary>
    public class CommonConstValue
    {
        public static CommonConstValue Instance { get; } = new CommonConstValue();

        public ReceiverCard ReceiverCardInstance { get; set; }
    }
}
