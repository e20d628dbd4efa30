namespace Common.SmartSetting.Interface
{
    /// <summary>
    /// A chip's part in the smart-setting steps.
    /// </summary>
    public interface IChipSmartSettingStepFactory
    {
        /// <summary>
        /// Writes the wizard's module into the receiving card's first module.
        /// </summary>
        void FilledModuleInfoToScanBoardProperty();

        /// <summary>
        /// Builds and sends the package that lights one channel.
        /// </summary>
        byte[] GetChannelColorSettingDataPackage(int channelIndex);
    }
}
