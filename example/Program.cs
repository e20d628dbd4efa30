/*
 * Calls the library in the order a host program uses it: a chip's base property and main chip ID
 * first, then the application, then initialisation with the CFD656A chip, the NL9709 decode type
 * and a send callback, then frequency, gain and the smart-setting wizard's first steps. SendPacket
 * is the callback passed to Init.
 */
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using LCTDataContext;
using Nova.DMLayer.Object.ChipCommonData;
using System;

namespace Example
{
    /// <summary>
    /// What a host program does with the library, in order. Under Mono it prints the base property
    /// and stops at the first InitHelper call: InitHelper creates a WPF Application when it loads.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// WPF objects such as the Application and the chip's register controls need a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Console.WriteLine("CFD656A HighOrLowEffective: " + SmartSetHelper.GetChipBaseProperty(ModuleChipType.Chip_CFD656A.ChipCode).HighOrLowEffective);
            InitHelper.GetMainChipID(3, out int mainChip, out int driverTypePro);
            Console.WriteLine("Chip 3: main chip " + mainChip + ", driver type " + driverTypePro);

            InitHelper.InitApplication();
            InitHelper.Init(ModuleChipType.Chip_CFD656A, (int)ModuleDecodeType.Decode_NL9709, SendPacket);
            Console.WriteLine("Init done");
            InitHelper.UpdateFrequency(50);
            Console.WriteLine("Frequency set to 50");

            GainInfo gain = ChipGainHelper.GetGainInfo();
            Console.WriteLine("Gain: " + gain.Red + ", " + gain.Green + ", " + gain.Blue);
            Console.WriteLine("SetGainInfo: " + ChipGainHelper.SetGainInfo(new GainInfo() { Red = 20, Green = 18, Blue = 12 }));

            var param = new AutoSetStepParam()
            {
                ChipType = ModuleChipType.Chip_CFD656A,
                DecodeType = ModuleDecodeType.Decode_NL9709,
                PixColsInMod = 64,
                PixRowsInMod = 32,
                ScanType = 8,
                ChipNumPerColor = 4,
                SerialColorNum = 3,
                ChannelIndex = 5
            };
            SmartSetHelper.EnterFirstStepParamSettiing(param);
            // The step's results are read back from the shared wizard state, not taken from a
            // return value.
            AutoSetStepParam next = SmartSettingConstValue.Instance.NextStepParamInstance;
            Console.WriteLine("First step: " + next.TotalPointInTable + " points, scan type " + next.ScanType);
            SmartSetHelper.SaveModuleDisParm();
            Console.WriteLine("Module parameters saved");
            SmartSetHelper.EnterChannelStepParamSettiing(param);
        }

        private static bool SendPacket(byte[] data)
        {
            PackageHelper.Update02Address(ref data, ModuleChipType.Chip_CFD656A.ChipCode);
            // Math.Min keeps the dump within the packet: a 5-byte packet prints all 5 bytes
            // instead of making BitConverter throw.
            Console.WriteLine("Packet: " + BitConverter.ToString(data, 0, Math.Min(8, data.Length)));
            // Every send reports success, whatever the packet holds.
            return true;
        }
    }
}
