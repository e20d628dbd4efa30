/*
 * Gives static access to the gain settings of the currently selected chip. Each public method
 * first resolves the gain source through GetChipCurrentGain and then forwards the call to it.
 * GetChipCurrentGain reads ChipCommon.ConstValue.NowSelectChipCommon, re-initialises it and takes
 * the data context of its first register control. When no source can be resolved, the methods
 * return null or false instead of throwing.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.XxController;

namespace LCTDataContext
{
    public class ChipGainHelper
    {
        /// <summary>
        /// Returns null when no chip is selected, when the chip has no registers, when the first
        /// register's data context is not an IChipCurrentGain, or when any step throws.
        /// </summary>
        private static IChipCurrentGain GetChipCurrentGain()
        {
            try
            {
                if (ChipCommon.ConstValue.NowSelectChipCommon == null)
                {
                    return null;
                }
                var nowSelectChip = ChipCommon.ConstValue.NowSelectChipCommon;
                // Runs on every call, before the register is read, so each helper call
                // re-initialises the selected chip in the SetParam state.
                nowSelectChip.InitParam(ChipCommon.Enums.TransferState.SetParam);
                if (nowSelectChip?.Register?.Count > 0)
                {
                    var register = nowSelectChip.Register[0];
                    return register.UC_Resister.DataContext as IChipCurrentGain;
                }
                return null;
            }
            catch
            {
                return null;
            }

        }

        public static GainInfo GetGainInfo()
        {
            var nowCurrentGain = GetChipCurrentGain();
            if (nowCurrentGain == null)
            {
                return null;
            }
            return nowCurrentGain.GetGainInfo();
        }

        public static bool SetGainInfo(GainInfo gainInfo)
        {
            var nowCurrentGain = GetChipCurrentGain();
            if (nowCurrentGain == null)
            {
                return false;
            }
            // True only means a gain source was found and the call returned; it says nothing of
            // what SetGainInfo did with the values.
            nowCurrentGain.SetGainInfo(gainInfo);
            return true;
        }

        public static CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            var nowCurrentGain = GetChipCurrentGain();
            if (nowCurrentGain == null)
            {
                return null;
            }
            return nowCurrentGain.CreateDefineCurrentGainStepInfo();
        }

        public static CurrentGainStepInfo GetGainStepInfo()
        {
            var nowCurrentGain = GetChipCurrentGain();
            if (nowCurrentGain == null)
            {
                return null;
            }
            return nowCurrentGain.GetGainStepInfo();
        }

        public static DefaultGain GetDefaultGain()
        {
            var nowCurrentGain = GetChipCurrentGain();
            if (nowCurrentGain == null)
            {
                return null;
            }
            return nowCurrentGain.GetDefaultGain();
        }
    }
}
