using ChipCommon.Enums;
using ChipCommon.Model;
using Common.SmartSetting.Model;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.XxController;
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// A driver chip of the receiving card.
    /// </summary>
    public interface IChipCommon
    {
        /// <summary>
        /// The chip's register pages; filled by InitParam.
        /// </summary>
        List<ChipRegister> Register { get; }

        void InitParam(TransferState state);

        void EditFrequency(AddFrequencyModel model);
    }

    /// <summary>
    /// A chip whose current gain can be read and set.
    /// </summary>
    public interface IChipCurrentGain
    {
        GainInfo GetGainInfo();

        void SetGainInfo(GainInfo gainInfo);

        /// <summary>
        /// A step info over the chip's gain range with no steps, for the caller to define its own.
        /// </summary>
        CurrentGainStepInfo CreateDefineCurrentGainStepInfo();

        CurrentGainStepInfo GetGainStepInfo();

        DefaultGain GetDefaultGain();
    }

    /// <summary>
    /// A chip that writes its own data into an outgoing packet at address 0x02.
    /// </summary>
    public interface IReplace02Address
    {
        void IReplace02Address(ref byte[] data, bool isSmartMode);
    }

    /// <summary>
    /// A chip's register control.
    /// </summary>
    public interface IChipUserControl
    {
        /// <summary>
        /// Reads the shown values from the chip again.
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Writes the edited values back to the chip.
        /// </summary>
        void DataSync();
    }
}
