namespace ChipCommon.Enums
{
    /// <summary>
    /// Why a chip's parameters are being initialised.
    /// </summary>
    public enum TransferState
    {
        Default,
        SetParam,
        Decode
    }
}
