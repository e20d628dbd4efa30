using ChipCommon.Enums;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.UserControlLib;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Interface;
using Common.SmartSetting.Model;
using Frame.Utilities.Helper;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DeviceManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using System.Collections.Generic;
using System.Linq;
using System.Windows.CommonConst;
using ThirdGenProtocolLib;

namespace Nova.PDLayer.Plugins.ChipsLoader
{
    /// <summary>
    /// Builds receiving cards for the chips of the catalogue.
    /// </summary>
    public static class FourthChipLoader
    {
        /// <summary>
        /// A new card with one module of that chip, showing the chip's default gain; null when the
        /// catalogue has no chip with that ChipCode.
        /// </summary>
        public static ReceiverCard GetFourthGenerationReceiverCard(ModuleChipType chipType)
        {
            if (!ArrayChipMarker.Instance.GetChipInfo().Any(r => r.ChipCode == chipType.ChipCode))
            {
                return null;
            }
            ReceiverCard card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo() { DriverChipType = chipType.ChipCode } };
            card.VarData.DisplayParam.Gain = new DriverChip(chipType).GetDefaultGain();
            return card;
        }
    }

    /// <summary>
    /// A driver chip of one ModuleChipType, working on the global receiving card; its fixed values
    /// come from the chip's script.
    /// </summary>
    public class DriverChip : IChipCommon, IChipCurrentGain, IChipSmartSettingStepFactory
    {
        public DriverChip(ModuleChipType chipType)
        {
            ChipType = chipType;
        }

        public ModuleChipType ChipType { get; }

        public List<ChipRegister> Register { get; private set; }

        protected static ReceiverCard Card => CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// The chip gets one register page, a new ChipRegisterControl for this chip.
        /// </summary>
        public void InitParam(TransferState state)
        {
            Register = new List<ChipRegister>() { new ChipRegister() { UC_Resister = new ChipRegisterControl(this) } };
        }

        public void EditFrequency(AddFrequencyModel model)
        {
            Card.VarData.DisplayParam.Frequency = model;
        }

        public GainInfo GetGainInfo()
        {
            return Card.VarData.DisplayParam.Gain;
        }

        public void SetGainInfo(GainInfo gainInfo)
        {
            Card.VarData.DisplayParam.Gain = gainInfo;
        }

        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            CurrentGainStepInfo gainStep = GetGainStepInfo();
            if (gainStep == null)
            {
                return null;
            }
            return new CurrentGainStepInfo() { Min = gainStep.Min, Max = gainStep.Max, Steps = new List<int>() };
        }

        public CurrentGainStepInfo GetGainStepInfo()
        {
            return CallScript<CurrentGainStepInfo>("getGainStep");
        }

        public DefaultGain GetDefaultGain()
        {
            return CallScript<DefaultGain>("getDefaultGain");
        }

        private T CallScript<T>(string function)
        {
            object result = ChipManager.Instance.CallToJs(ChipType, function, null);
            return result == null ? default(T) : result.ToString().ToObject<T>();
        }

        /// <summary>
        /// Writes the wizard's next-step module into module 0: scan type (1 when 0), data groups,
        /// point count, and every data group's chip count.
        /// </summary>
        public void FilledModuleInfoToScanBoardProperty()
        {
            AutoSetStepParam param = SmartSettingConstValue.Instance.NextStepParamInstance;
            ModuleInfo module = Card.ConstData.CabinetConstructionInfo.ModuleInfos[0];
            module.ScanType = param.ScanType == 0 ? 1 : param.ScanType;
            module.DataGroupCount = param.PixRowsInMod / module.ScanType;
            module.TotalPointInTable = param.PixColsInMod * module.ScanType;
            module.DataGroupDriverChipNumPairArray = Enumerable.Range(0, module.DataGroupCount)
                .Select(dataGroup => new DataGroupDriverChipNumPair() { DataGroup = dataGroup, DriverChipNum = param.ChipNumPerColor * param.SerialColorNum })
                .ToArray();
        }

        /// <summary>
        /// A 512-byte package with 0xFF at the channel and 0 elsewhere, sent to the card.
        /// </summary>
        public byte[] GetChannelColorSettingDataPackage(int channelIndex)
        {
            byte[] package = new byte[512];
            package[channelIndex] = 0xFF;
            ((ProtocolLibV3Command)SendScanBoardParameters.Instance.Param)?.SendData(package);
            return package;
        }
    }

    /// <summary>
    /// The CFD656A, which carries its gain in every packet at address 0x02.
    /// </summary>
    public class ChipCFD656A : DriverChip, IReplace02Address
    {
        public ChipCFD656A() : base(ModuleChipType.Chip_CFD656A)
        {
        }

        /// <summary>
        /// Writes the card's current gain (the chip's default gain when isSmartMode) at bytes 2, 3
        /// and 4 as Red, Green and Blue.
        /// </summary>
        public void IReplace02Address(ref byte[] data, bool isSmartMode)
        {
            GainInfo gain = isSmartMode ? GetDefaultGain() : GetGainInfo();
            if (gain == null)
            {
                return;
            }
            data[2] = (byte)gain.Red;
            data[3] = (byte)gain.Green;
            data[4] = (byte)gain.Blue;
        }
    }
}
