namespace ThirdGenProtocolLib.LCTDelegate
{
    /// <summary>
    /// The caller's way to the hardware: sends one package, true when it went out.
    /// </summary>
    public delegate bool SendDelegate(byte[] data);
}
