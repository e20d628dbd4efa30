/*
 * Builds and keeps in step the shared smart-setting state for a receiving card made from a chosen
 * driver chip type. EnterFirstStepParamSettiing runs the main sequence: it raises the editing
 * flag, builds a fourth-generation card and writes the driver and decode types onto its modules,
 * copies the user's parameters into NextStepParamInstance and takes a LastStepParamInstance
 * snapshot, then hands work to the card's first chip as an IChipSmartSettingStepFactory. State
 * passes through the singletons CommonConstValue, ConstValue, SmartSettingConstValue and
 * InitHelper, and through the static ChipSmartSettingStepFactory. EnterChannelStepParamSettiing
 * and SaveModuleDisParm therefore expect a card to be in place already. GetChipBaseProperty stands
 * apart and reads a chip's base properties through ChipManager's script calls.
 */
using ChipCommon;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.UserControlLib;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Interface;
using Frame.Utilities.Helper;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipManager;
using Nova.PDLayer.Plugins.ChipsLoader;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using System.Windows.CommonConst;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace LCTDataContext
{
    public class SmartSetHelper
    {
        /// <summary>
        /// Shared with the rest of the program and reassigned from ChipList[0] of the current card
        /// by InitReceiverCardProperty and by both Enter methods. When the new card's first chip
        /// lacks the interface, it keeps whatever value it held before.
        /// </summary>
        public static IChipSmartSettingStepFactory ChipSmartSettingStepFactory { get; set; }

        /// <summary>
        /// The receiving card's first chip when it supports smart-setting steps; else null.
        /// </summary>
        private static IChipSmartSettingStepFactory FirstChipStepFactory
        {
            get
            {
                var chipList = CommonConstValue.Instance.ReceiverCardInstance?.ChipList;
                // Only index 0 is checked, and the as-cast turns a chip without the interface into
                // null rather than an exception.
                return chipList?.Count > 0 ? chipList[0] as IChipSmartSettingStepFactory : null;
            }
        }

        public static ChipBaseProp GetChipBaseProperty(int chipCode)
        {
            var driverInfo = ChipManager.Instance.CallToJs((ModuleChipType)chipCode, "getBaseProp", new object[0]);
            // A missing script result and a result that does not deserialize are treated alike:
            // the caller gets a default ChipBaseProp and the x-bit query is skipped.
            if (driverInfo == null || driverInfo.ToString().ToObject<ChipBaseProp>() == null)
            {
                return new ChipBaseProp();
            }
            var prop = driverInfo.ToString().ToObject<ChipBaseProp>();

            //驱动芯片有效高电平
            var info = ChipManager.Instance.CallToJs((ModuleChipType)chipCode, "getXBitData", null);
            var xBit = JsonConvert.DeserializeObject(info.ToString()) as JObject;
            // The flag is inverted from xBitHighValidEn. A value of 0 gives true and any value
            // from 1 to 255 gives false. byte.Parse throws when the text is not an integer in
            // 0–255.
            prop.HighOrLowEffective = byte.Parse(xBit["xBitHighValidEn"].ToString()) > 0 ? false : true;

            return prop;
        }
        public static void EnterFirstStepParamSettiing(AutoSetStepParam param)
        {
            //如果使能增加修改功能開始，將已經設置好的參數同步下來
            ConstValue.Instance.IsEditing = true;
            //根据芯片类型，创建接收卡
            InitReceiverCardProperty(param);
            //将模组信息存储，下一步
            SaveModuleInfoToAutoStepParam(param);
            // The step ends, with IsEditing cleared, when there is no card or its first chip does
            // not support smart-setting steps; InitReceiverCardProperty's bool result is ignored,
            // so a failed card creation leaves the previous card in place.
            if (FirstChipStepFactory == null)
            {
                ConstValue.Instance.IsEditing = false;
                return;
            }
            ChipSmartSettingStepFactory = (IChipSmartSettingStepFactory)CommonConstValue.Instance.ReceiverCardInstance.ChipList[0];
            // The clone is taken after SaveModuleInfoToAutoStepParam, so the earlier writes to
            // NextStepParamInstance are replaced by a copy of param itself.
            SmartSettingConstValue.Instance.NextStepParamInstance = param.Clone();
            //如果使能增加修改功能開始，將已經設置好的參數同步下來
            ChipSmartSettingStepFactory.FilledModuleInfoToScanBoardProperty();
            // Only the first module's TotalPointInTable and ScanType are copied into the fresh
            // clone, replacing the values param carried. This runs after
            // FilledModuleInfoToScanBoardProperty, so any module data that call writes is what
            // gets copied.
            if (CommonConstValue.Instance.ReceiverCardInstance != null
                && CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos != null
                && CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos.Length > 0)
            {
                SmartSettingConstValue.Instance.NextStepParamInstance.TotalPointInTable = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].TotalPointInTable;
                SmartSettingConstValue.Instance.NextStepParamInstance.ScanType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            }

            //如果使能增加修改功能结束，将已经设置好的参数同步下来
            ConstValue.Instance.IsEditing = false;
        }

        /// <summary>
        /// 完成模组参数设置的时候，执行此函数（暂时先用来同步有线模组有线原因）
        /// </summary>
        public static void SaveModuleDisParm()
        {
            // Only the first module is read and written; its DataGroupDriverChipNumPairArray must
            // already hold at least groupNum entries, or the loop throws.
            int groupNum = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DataGroupCount;

            // Every data group gets entry 0's DriverChipNum. For example, with DataGroupCount 4
            // and entry 0 holding 16, entries 0 to 3 all become pairs with DriverChipNum 16 and
            // DataGroup equal to their index. Entry 0 is rebuilt first from its own value, so that
            // value carries on.
            for (int dataGroup = 0; dataGroup < groupNum; dataGroup++)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].
                    DataGroupDriverChipNumPairArray[dataGroup] = new DataGroupDriverChipNumPair()
                    {
                        DataGroup = dataGroup,
                        DriverChipNum = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DataGroupDriverChipNumPairArray[0].DriverChipNum,
                    };
            }

            // The array is replaced, not resized, so earlier group infos are dropped. A
            // DataGroupCount of 0 leaves an empty array and skips both loops.
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ModuleGroupInfoArr = new ModuleGroupInfo[groupNum];

            // Each group maps one-to-one, with the same index in module and cabinet and
            // ConnectIndex 0. For example, group 2 gets DataGroupInModule 2 and DataGroupInCabinet
            // 2.
            for (int dataGroup = 0; dataGroup < groupNum; dataGroup++)
            {
                var moduleGroupInfoTmp = new ModuleGroupInfo();
                moduleGroupInfoTmp.ConnectIndex = 0;
                moduleGroupInfoTmp.DataGroupInModule = dataGroup;
                moduleGroupInfoTmp.DataGroupInCabinet = dataGroup;

                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ModuleGroupInfoArr[dataGroup] = moduleGroupInfoTmp;
            }
        }

        /// <summary>
        /// 根据扫描方式，芯片类型，创建接收卡
        /// </summary>
        private static bool InitReceiverCardProperty(AutoSetStepParam param)
        {
            var card = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse((int)param.ChipType));
            // Returning here leaves CommonConstValue's existing card, ChipList and the factory
            // untouched.
            if (card == null)
            {
                return false;
            }
            CommonConstValue.Instance.ReceiverCardInstance = card;
            CommonConstValue.Instance.ReceiverCardInstance.Is3thApp = true;
            // Chip_MBS7264 is the only chip type given 二代频率; every other type gets 三代频率.
            if (param.ChipType == ModuleChipType.Chip_MBS7264)
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.二代频率;
            }
            else
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.三代频率;
            }
            // The cabinet-level and per-module driver and decode types are written only when the
            // card has at least one module. ModuleScanType is then taken from the first module.
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo != null
                && CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos != null
                && CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos.Length > 0)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeChipType = (int)param.DecodeType;
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeTypePro = param.DecodeTypePro;
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverChipType = (int)param.ChipType;
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro = param.DriverTypePro;
                for (int intIndex = 0; intIndex < CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos.Length; intIndex++)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[intIndex].DriverChipType = (int)param.ChipType;
                    CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[intIndex].DriverTypePro = param.DriverTypePro;
                    CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[intIndex].DecodeChipType = param.DecodeType;
                    CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[intIndex].DecodeTypePro = param.DecodeTypePro;
                }
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleScanType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            }
            // Both branches make the same CreateUserControl call. The else branch first sets a
            // non-null ChipList to null, so the call always starts with no chip list on the card.
            bool hasModify;
            //根据扫描方式不同实例化接收卡，后续扩展插片可以用类 
            if (CommonConstValue.Instance.ReceiverCardInstance.ChipList == null)
                InitHelper.BindUserControl = ChipFactoryHelper.CreateUserControl(param.ChipType, param.DecodeType.ToString(), TransferState.Decode, out hasModify, true);
            else
            {
                CommonConstValue.Instance.ReceiverCardInstance.ChipList = null;
                InitHelper.BindUserControl = ChipFactoryHelper.CreateUserControl(param.ChipType, param.DecodeType.ToString(), TransferState.Decode, out hasModify, true);
            }

            // DataSync runs only when CreateUserControl reports a change through hasModify.
            if (hasModify)
            {
                InitHelper.BindUserControl.DataSync();
            }

            // The factory is refreshed here from the chip list that CreateUserControl produced, if
            // its first chip supports smart-setting steps.
            if (FirstChipStepFactory != null)
            {
                ChipSmartSettingStepFactory = (IChipSmartSettingStepFactory)CommonConstValue.Instance.ReceiverCardInstance.ChipList[0];
            }
            // The result reports hasModify, not whether a card was created. False means either no
            // card was found or no change was reported.
            return hasModify;
        }

        /// <summary>
        /// 将模组信息保存到界面显示所需参数中
        /// </summary>
        private static void SaveModuleInfoToAutoStepParam(AutoSetStepParam param)
        {
            // This writes into the existing NextStepParamInstance, so that instance must be
            // non-null. ScanType and TotalPointInTable are not among the copied fields.
            SmartSettingConstValue.Instance.NextStepParamInstance.ChipType = param.ChipType;
            SmartSettingConstValue.Instance.NextStepParamInstance.DriverTypePro = param.DriverTypePro;
            SmartSettingConstValue.Instance.NextStepParamInstance.DecodeType = param.DecodeType;
            SmartSettingConstValue.Instance.NextStepParamInstance.DecodeTypePro = param.DecodeTypePro;
            SmartSettingConstValue.Instance.NextStepParamInstance.ScrDriveType = param.ScrDriveType;
            SmartSettingConstValue.Instance.NextStepParamInstance.SerialColorNum = param.SerialColorNum;
            SmartSettingConstValue.Instance.NextStepParamInstance.SerialDotsNumPerColor = param.SerialDotsNumPerColor;
            SmartSettingConstValue.Instance.NextStepParamInstance.Author = param.Author;
            SmartSettingConstValue.Instance.NextStepParamInstance.ModuleName = param.ModuleName;
            SmartSettingConstValue.Instance.NextStepParamInstance.Description = param.Description;


            SmartSettingConstValue.Instance.NextStepParamInstance.PixColsInMod = param.PixColsInMod;
            SmartSettingConstValue.Instance.NextStepParamInstance.PixRowsInMod = param.PixRowsInMod;
            SmartSettingConstValue.Instance.NextStepParamInstance.ChipNumPerColor = param.ChipNumPerColor;


            // The snapshot is taken after the field copies above, so LastStepParamInstance
            // reflects the new chip, decode, serial, naming and pixel-size values.
            SmartSettingConstValue.Instance.LastStepParamInstance = SmartSettingConstValue.Instance.NextStepParamInstance.Clone();
        }



        /// <summary>
        /// 进入芯片通道颜色设置界面
        /// </summary>
        public static void EnterChannelStepParamSettiing(AutoSetStepParam param)
        {
            // Nothing is sent without a receiving card whose first chip supports smart-setting
            // steps.
            if (FirstChipStepFactory == null)
            {
                return;
            }
            // The factory is re-read from the current card rather than trusting the static
            // property. The data package returned by GetChannelColorSettingDataPackage is not kept
            // here.
            ChipSmartSettingStepFactory = (IChipSmartSettingStepFactory)CommonConstValue.Instance.ReceiverCardInstance.ChipList[0];
            ChipSmartSettingStepFactory.GetChannelColorSettingDataPackage(param.ChannelIndex);
        }
    }
}
