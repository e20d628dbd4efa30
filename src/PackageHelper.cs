/*
 * Passes an outgoing byte buffer to the selected chip's IReplace02Address implementation so it can
 * rewrite it in place. Update02Address acts only for Chip_CFD656A with a buffer of at least 512
 * bytes and a receiver card whose ChipList has entries. Any other input returns with the data
 * unchanged.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Public.Enums;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DeviceManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipsLoader;
using System.Windows;
using System.Windows.CommonConst;


namespace LCTDataContext
{
    public static class PackageHelper
    {
        public static void Update02Address(ref byte[] data, int chipCode, bool isSmartMode = false)
        {
            if ((ModuleChipType)chipCode != ModuleChipType.Chip_CFD656A)
                return;
            if (data == null || data.Length < 512)
            {
                return;
            }
            var receiverCard = CommonConstValue.Instance?.ReceiverCardInstance;
            if (receiverCard?.ChipList == null || receiverCard.ChipList.Count == 0)
            {
                return;
            }
            var nowChip = receiverCard.ChipList[0] as IReplace02Address;
            // The chip at SelectChipModelIndex is used when that index is within the list;
            // otherwise the first chip is used. A chip that does not implement IReplace02Address
            // is skipped.
            if (receiverCard.SelectChipModelIndex >= 0 && receiverCard.SelectChipModelIndex <= receiverCard.ChipList.Count - 1)
            {
                nowChip = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as IReplace02Address;
            }
            if (nowChip == null)
                return;
            nowChip.IReplace02Address(ref data, isSmartMode);

        }

    }
}
