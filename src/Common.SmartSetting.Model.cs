using Nova.DMLayer.Object;

namespace Common.SmartSetting.Model
{
    /// <summary>
    /// A refresh frequency: a fixed value or a range.
    /// </summary>
    public class AddFrequencyModel
    {
        public float FixedValue { get; set; }

        public float RangeValueMax { get; set; }

        public float RangeValueMin { get; set; }

        public FrequencyTypeEnum FrequencyType { get; set; }
    }
}
