using System.Collections.Generic;

namespace Nova.DMLayer.Object.XxController
{
    /// <summary>
    /// A chip's gain range and the gain steps in it, as its script gives them.
    /// </summary>
    public class CurrentGainStepInfo
    {
        public int Min { get; set; }

        public int Max { get; set; }

        public List<int> Steps { get; set; }
    }
}
