/*
 * xUnit tests drive a receiver-card library through process-wide singletons. LoadCard builds a
 * card from the fourth-generation loader, attaches chips and installs it as the current card. Chip
 * methods, package patching and smart-setting helpers then read that installed card. Each test
 * must therefore load its card before acting, and any test may replace or clear what an earlier
 * test installed.
 */
using ChipCommon.Interfaces;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Model;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.DeviceManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipsLoader;
using ScanBoardAccessor;
using System.Collections.Generic;
using System.Linq;
using System.Windows.CommonConst;
using ThirdGenProtocolLib;
using Xunit;

// The library keeps its card and its way to the device in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LCTDataContext.Tests
{
    public class ReceiverCardTests
    {
        /// <summary>
        /// Replaces the card's chip list with the given chips, which is empty when none are passed,
        /// and installs the card globally. This overwrites whatever card an earlier test left
        /// behind.
        /// </summary>
        internal static ReceiverCard LoadCard(ModuleChipType chipType, params IChipCommon[] chips)
        {
            ReceiverCard card = FourthChipLoader.GetFourthGenerationReceiverCard(chipType);
            card.ChipList = chips.ToList();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void LoaderBuildsOneModuleCardForCatalogueChipsOnly()
        {
            // A chip type parsed from 3 is not in the loader's catalogue, so the loader returns
            // null rather than throwing.
            Assert.Null(FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(3)));
            ReceiverCard card = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipType.Chip_CFD656A);
            // Single throws unless the catalogue card has exactly one module. The red gain of 16
            // is the card's default before any chip sets a gain.
            Assert.Equal(1, card.ConstData.CabinetConstructionInfo.ModuleInfos.Single().DriverChipType);
            Assert.Equal(16, card.VarData.DisplayParam.Gain.Red);
        }

        [Fact]
        public void EditFrequencyStoresTheModelOnTheCard()
        {
            var chip = new DriverChip(ModuleChipType.Chip_CFD656A);
            ReceiverCard card = LoadCard(ModuleChipType.Chip_CFD656A, chip);
            var model = new AddFrequencyModel() { FixedValue = 50 };
            // Assert.Same proves the card keeps this very model instance, not a copy of it.
            chip.EditFrequency(model);
            Assert.Same(model, card.VarData.DisplayParam.Frequency);
        }
    }

    public class ChipScriptTests
    {
        [Fact]
        public void BasePropertyFollowsTheScriptsXBitData()
        {
            // Codes 1 and 2 differ only in the script's high-or-low flag. An unknown code such as
            // 99 still yields an object, not null.
            Assert.True(SmartSetHelper.GetChipBaseProperty(1).HighOrLowEffective);
            Assert.False(SmartSetHelper.GetChipBaseProperty(2).HighOrLowEffective);
            Assert.NotNull(SmartSetHelper.GetChipBaseProperty(99));
        }

        [Fact]
        public void GainGoesThroughTheCardAndDefaultsComeFromTheScript()
        {
            var chip = new DriverChip(ModuleChipType.Chip_MBS7264);
            ReceiverCard card = ReceiverCardTests.LoadCard(ModuleChipType.Chip_MBS7264, chip);
            // The gain is stored on the installed card, and GetGainInfo reads it back from there.
            // The defaults of 40/32/24, the step maximum of 63 and the empty custom step list come
            // from this chip's script, not from the card.
            chip.SetGainInfo(new GainInfo() { Red = 1, Green = 2, Blue = 3 });
            Assert.Equal(2, card.VarData.DisplayParam.Gain.Green);
            Assert.Equal(3, chip.GetGainInfo().Blue);
            GainInfo defaultGain = chip.GetDefaultGain();
            Assert.Equal(new[] { 40, 32, 24 }, new[] { defaultGain.Red, defaultGain.Green, defaultGain.Blue });
            Assert.Equal(63, chip.GetGainStepInfo().Max);
            Assert.Empty(chip.CreateDefineCurrentGainStepInfo().Steps);
        }
    }

    public class PackageTests
    {
        /// <summary>
        /// Update02Address patches the zeroed buffer in place. Bytes 2 to 4 are returned because
        /// that is where the three gain values land; for example, code 1 with gain 1,2,3 gives
        /// {1,2,3}.
        /// </summary>
        private static byte[] Patch(int chipCode, int length = 512, bool isSmartMode = false)
        {
            byte[] data = new byte[length];
            PackageHelper.Update02Address(ref data, chipCode, isSmartMode);
            return data.Skip(2).Take(3).ToArray();
        }

        [Fact]
        public void CFD656APacketsGetTheGain()
        {
            var chip = new ChipCFD656A();
            ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A, chip);
            chip.SetGainInfo(new GainInfo() { Red = 1, Green = 2, Blue = 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, Patch(1));
            // Smart mode ignores the chip's gain and writes 16 into each byte.
            Assert.Equal(new byte[] { 16, 16, 16 }, Patch(1, isSmartMode: true));
        }

        [Fact]
        public void OtherPacketsPassUnchanged()
        {
            var chip = new ChipCFD656A();
            ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A, chip);
            // A chip code of 2, a 511-byte buffer, or having no installed card each leave the
            // buffer all zero. None of these throws.
            Assert.Equal(new byte[3], Patch(2));
            Assert.Equal(new byte[3], Patch(1, 511));
            CommonConstValue.Instance.ReceiverCardInstance = null;
            Assert.Equal(new byte[3], Patch(1));
        }

        [Fact]
        public void SelectedChipPatchesAndOutOfRangeFallsBackToChipZero()
        {
            // Index 0 is a ChipCFD656A, whose gain is never set, and index 1 is a plain
            // DriverChip.
            ReceiverCard card = ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A, new ChipCFD656A(), new DriverChip(ModuleChipType.Chip_CFD656A));
            card.SelectChipModelIndex = 1;
            // The selected DriverChip does not patch.
            Assert.Equal(new byte[3], Patch(1));
            card.SelectChipModelIndex = 2;
            // Index 2 is past the list, so chip zero patches with the card's default gain of 16.
            Assert.Equal(new byte[] { 16, 16, 16 }, Patch(1));
        }
    }

    public class SmartSettingTests
    {
        [Fact]
        public void SaveModuleDisParmSpreadsGroupZeroAndMapsGroups()
        {
            // The card is loaded with no chips, because SaveModuleDisParm works only on the module
            // info.
            ReceiverCard card = ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A);
            ModuleInfo module = card.ConstData.CabinetConstructionInfo.ModuleInfos[0];
            module.DataGroupCount = 3;
            module.DataGroupDriverChipNumPairArray = new[] { 6, 2, 9 }.Select(n => new DataGroupDriverChipNumPair() { DriverChipNum = n }).ToArray();
            // Group zero's count of 6 is copied into every group. Each group's data-group, cabinet
            // and module indexes become its position, and its connect index becomes 0.
            SmartSetHelper.SaveModuleDisParm();
            Assert.All(module.DataGroupDriverChipNumPairArray, pair => Assert.Equal(6, pair.DriverChipNum));
            Assert.Equal(new[] { 0, 1, 2 }, module.DataGroupDriverChipNumPairArray.Select(pair => pair.DataGroup));
            Assert.Equal(new[] { 0, 1, 2 }, module.ModuleGroupInfoArr.Select(group => group.DataGroupInCabinet));
            Assert.Equal(new[] { 0, 1, 2 }, module.ModuleGroupInfoArr.Select(group => group.DataGroupInModule));
            Assert.All(module.ModuleGroupInfoArr, group => Assert.Equal(0, group.ConnectIndex));
        }

        [Fact]
        public void ChannelStepSendsThePackageForItsChannel()
        {
            // What InitHelper.SetLCTDelegateInfo installs; InitHelper itself does not load under Mono.
            var sent = new List<byte[]>();
            // The delegate records packages instead of reaching a device. Param wraps the same
            // accessor, so its SendData also lands in this list.
            var accessor = new DataAccessor() { LCTSendDele = data => { sent.Add(data); return true; } };
            SendScanBoardParameters.Instance.Accessor = accessor;
            SendScanBoardParameters.Instance.Param = new ProtocolLibV3Command() { dataAccessor = accessor };
            CommonConstValue.Instance.ReceiverCardInstance = null;
            SmartSetHelper.EnterChannelStepParamSettiing(new AutoSetStepParam() { ChannelIndex = 7 });
            // With no installed card nothing is sent, and no error is raised.
            Assert.Empty(sent);
            ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A, new ChipCFD656A());
            SmartSetHelper.EnterChannelStepParamSettiing(new AutoSetStepParam() { ChannelIndex = 7 });
            byte[] package = sent.Single();
            Assert.Equal(512, package.Length);
            // The single 512-byte package is zero everywhere except 0xFF at the channel index, 7.
            Assert.Equal(new[] { 7 }, Enumerable.Range(0, 512).Where(i => package[i] == 0xFF));
            Assert.Equal(511, package.Count(b => b == 0));
        }

        [Fact]
        public void ModuleInfoFillsDataGroupsChipsAndPoints()
        {
            var chip = new DriverChip(ModuleChipType.Chip_CFD656A);
            ModuleInfo module = ReceiverCardTests.LoadCard(ModuleChipType.Chip_CFD656A, chip).ConstData.CabinetConstructionInfo.ModuleInfos[0];
            // The asserted counts match rows over scan (32/8=4), columns times scan (64*8=512) and
            // chips per colour times serial colours (4*3=12).
            SmartSettingConstValue.Instance.NextStepParamInstance = new AutoSetStepParam() { PixColsInMod = 64, PixRowsInMod = 32, ScanType = 8, ChipNumPerColor = 4, SerialColorNum = 3 };
            chip.FilledModuleInfoToScanBoardProperty();
            Assert.Equal(4, module.DataGroupCount);
            Assert.Equal(512, module.TotalPointInTable);
            Assert.Equal(new[] { 12, 12, 12, 12 }, module.DataGroupDriverChipNumPairArray.Select(pair => pair.DriverChipNum));
            // This changes the same shared step-parameter instance that the second fill reads.
            SmartSettingConstValue.Instance.NextStepParamInstance.ScanType = 0;
            chip.FilledModuleInfoToScanBoardProperty();
            // A scan type of 0 is stored as 1, so the group count becomes 32, which equals rows
            // over 1.
            Assert.Equal(1, module.ScanType);
            Assert.Equal(32, module.DataGroupCount);
        }
    }
}
