namespace Nova.DMLayer.Object
{
    /// <summary>
    /// How a frequency is given.
    /// </summary>
    public enum FrequencyTypeEnum
    {
        FixedValue
    }
}
