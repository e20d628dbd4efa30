using ChipCommon.Enums;
using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipsLoader;
using System.Collections.Generic;
using System.Windows.CommonConst;

namespace ChipCommon.Factory
{
    public static class ChipFactoryHelper
    {
        /// <summary>
        /// Builds the global card's chip list when it has none (hasModify is then true), selects
        /// the card's SelectChipModelIndex chip (chip 0 when out of range), initialises it and
        /// returns its first register control. isLoad is not read here.
        /// </summary>
        public static IChipUserControl CreateUserControl(string chipType, string decodeType, TransferState state, out bool hasModify, bool isLoad)
        {
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            hasModify = card.ChipList == null;
            if (hasModify)
            {
                card.ChipList = new List<IChipCommon>()
                {
                    chipType == ModuleChipType.Chip_CFD656A ? new ChipCFD656A() : new DriverChip(ModuleChipTypeHelpher.Parse(card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType))
                };
            }
            int index = card.SelectChipModelIndex >= 0 && card.SelectChipModelIndex < card.ChipList.Count ? card.SelectChipModelIndex : 0;
            ConstValue.NowSelectChipCommon = card.ChipList[index];
            ConstValue.NowSelectChipCommon.InitParam(state);
            return ConstValue.NowSelectChipCommon.Register[0].UC_Resister as IChipUserControl;
        }
    }
}
