using ChipCommon.Interfaces;
using Common.Public.Enums;
using Common.SmartSetting.Model;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipCommonData;
using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card: its cabinet, its chips and its display parameters.
    /// </summary>
    public class ReceiverCard
    {
        public bool Is3thApp { get; set; }

        public FreVerionEnum FreqVersion { get; set; }

        /// <summary>
        /// The index in ChipList of the chip the register control shows.
        /// </summary>
        public int SelectChipModelIndex { get; set; }

        /// <summary>
        /// The chip objects; null until the chip factory builds them.
        /// </summary>
        public List<IChipCommon> ChipList { get; set; }

        public ConstData ConstData { get; set; } = new ConstData();

        public VarData VarData { get; set; } = new VarData();

        /// <summary>
        /// Makes sure the cabinet has its module list (one module when it has none) and takes the
        /// cabinet's scan type from module 0. isUpdate is not read here.
        /// </summary>
        public void UpdateRecivedCardParamByCabinetStruct(bool isUpdate)
        {
            CabinetConstructionInfo cabinet = ConstData.CabinetConstructionInfo;
            if (cabinet.ModuleInfos == null || cabinet.ModuleInfos.Length == 0)
            {
                cabinet.ModuleInfos = new[] { new ModuleInfo() };
            }
            cabinet.ModuleScanType = cabinet.ModuleInfos[0].ScanType;
        }
    }

    /// <summary>
    /// The card's fixed data.
    /// </summary>
    public class ConstData
    {
        public CabinetConstructionInfo CabinetConstructionInfo { get; set; } = new CabinetConstructionInfo();

        public byte[] ChipRegisterGroups { get; set; }

        public byte[] CapabilityParam { get; set; }

        public byte[] DecodeParam { get; set; }

        public byte[] DecodeParamCBB { get; set; }

        public ChipLibCardVersion DriverChipVersion { get; set; }
    }

    /// <summary>
    /// The card's data that changes while it runs.
    /// </summary>
    public class VarData
    {
        public DisplayParam DisplayParam { get; set; } = new DisplayParam();
    }

    public class DisplayParam
    {
        public AddFrequencyModel Frequency { get; set; }

        public GainInfo Gain { get; set; }
    }
}
