/*
 * Sets up the shared receiver-card state that the rest of the library works on for a given driver
 * chip, and optionally builds the chip's user control. Each Init overload installs the send
 * delegate through SetLCTDelegateInfo and loads a fourth-generation receiver card for the chip. It
 * stores that card in CommonConstValue.Instance.ReceiverCardInstance and writes chip, driver-type
 * and decode fields into its first module before creating BindUserControl. UpdateChipVersionInfo
 * and UpdateFrequency then act on that stored card, so they depend on an earlier Init.
 * GetChipName, GetRealChipID and GetMainChipID translate between a base chip code plus driver type
 * and the group code the ArrayChipMarker catalogue lists for that pair.
 */
using ChipCommon.Factory;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DeviceManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipsLoader;
using ScanBoardAccessor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.CommonConst;
using ThirdGenProtocolLib;
using ThirdGenProtocolLib.LCTDelegate;
using Common.Public.Enums;
using Common.Log;
using Common.SmartSetting.Model;
using Newtonsoft.Json;

namespace LCTDataContext
{
    public class InitHelper
    {
        /// <summary>
        /// A WPF Application is created with the class's static state, so Application.Current is
        /// set once this type is initialised; ChipsVersionHelper falls back to English strings only
        /// when it is not set.
        /// </summary>
        private static Application app = new Application();
        /// <summary>
        /// Holds the control built by the last Init call that was asked to create one;
        /// UpdateChipVersionInfo refreshes it when it is set.
        /// </summary>
        public static IChipUserControl BindUserControl;
        public AddFrequencyModel SelectFrequency { get; set; }


        /// <summary>
        /// Written to both range bounds of the fixed-value frequency model in UpdateFrequency.
        /// </summary>
        private static float fixedValue = 60.0F;


        public static void InitApplication()
        {
            // With OnExplicitShutdown the application does not end when its windows close; it
            // stays alive until Shutdown is called.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        /// <summary>
        /// Routes scan-board sends through the given delegate, and a null delegate leaves any
        /// previous one in place. When the current accessor is not a DataAccessor, a new accessor
        /// and a ProtocolLibV3Command bound to it are installed first. Later calls then reuse that
        /// accessor and only swap the delegate.
        /// </summary>
        public static void SetLCTDelegateInfo(SendDelegate myDele)
        {
            if (myDele == null)
            {
                return;
            }
            if (!(SendScanBoardParameters.Instance.Accessor is DataAccessor accessor))
            {
                accessor = new DataAccessor();
                SendScanBoardParameters.Instance.Accessor = accessor;
                SendScanBoardParameters.Instance.Param = new ProtocolLibV3Command();
                ((ProtocolLibV3Command)SendScanBoardParameters.Instance.Param).dataAccessor = accessor;
            }
            accessor.LCTSendDele = myDele;
        }

        /// <summary>
        /// Treats chipType's code as a possible group code: a catalogue entry with that GroupCode
        /// supplies the base ChipCode and its DriverTypePro. For example, an entry with ChipCode 3
        /// and GroupCode 5 turns a code of 5 into chip 3 with that entry's driver type. Without a
        /// match the code is used as is and DriverTypePro stays as loaded. decodeType names the
        /// decode type passed to the control factory.
        /// </summary>
        public static void Init(ModuleChipType chipType, int decodeType, SendDelegate myDele = null, bool CreateUserControl = true)
        {
            SetLCTDelegateInfo(myDele);

            ArrayChipMarker marker = ArrayChipMarker.Instance;
            List<ChipConfig> listConfigs = marker.GetChipInfo();
            int chipCode;
            ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.GroupCode == chipType.ChipCode);
            if (chipInfoTemp != null)
            {
                chipCode = chipInfoTemp.ChipCode;
            }
            else
            {
                chipCode = chipType.ChipCode;
            }

            // The card is loaded for the resolved base chip code, not the group code.
            ReceiverCard newReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipCode));
            CommonConstValue.Instance.ReceiverCardInstance = newReceiverCard;
            CommonConstValue.Instance.ReceiverCardInstance.Is3thApp = true;
            // Called here before the module fields are written and again below after them, so its
            // last run sees the chip code, driver type and parameter groups set in between.
            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);
            // Only the first module is written; ModuleDriverChipType then mirrors it.
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType = chipCode;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            if (chipInfoTemp != null)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro = (byte)chipInfoTemp.DriverTypePro;
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeTypePro = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            }

            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups = newReceiverCard.ConstData.ChipRegisterGroups;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam = newReceiverCard.ConstData.CapabilityParam;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParam = newReceiverCard.ConstData.DecodeParam;
            CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam = newReceiverCard.VarData.DisplayParam;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParamCBB = newReceiverCard.ConstData.DecodeParamCBB;

            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);

            // Only Chip_MBS7264 uses the HzV2 frequency version; every other chip gets HzV5.
            if (chipType == ModuleChipType.Chip_MBS7264)
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV2;
            }
            else
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV5;
            }
            
            if (CommonConstValue.Instance.ReceiverCardInstance.ChipList != null)
            {
                // Leaves the card without a chip list after set-up; Update02Address returns early
                // while it is null, and UpdateFrequency reads its first entry.
                CommonConstValue.Instance.ReceiverCardInstance.ChipList = null;
            }

            // With CreateUserControl false the card is still configured, but BindUserControl keeps
            // whatever an earlier call set.
            if (!CreateUserControl)
            {
                return;
            }
            // The chip type name comes from the first module's driver chip code, so after a
            // group-code match it names the base chip, not the group.
            string chipMainType = (string)(ModuleChipType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var decodeMainType = (ModuleDecodeType)decodeType;
            if (ModuleDecodeType.IsDefined(typeof(ModuleDecodeType), decodeType))
            {
                decodeMainType = (ModuleDecodeType)decodeType;
            }

            // The decode name is the ModuleDecodeType text for decodeType; a value the enum does
            // not define gives its number as text.
            BindUserControl = ChipFactoryHelper.CreateUserControl(chipMainType, decodeMainType.ToString(), ChipCommon.Enums.TransferState.Default, out bool hasModify, true);
        }

        /// <summary>
        /// Same set-up as the overload that takes a decode type, except that DecodeParamCBB is not
        /// copied and the control is always built for the Decode_NL9709 decode type.
        /// </summary>
        public static void Init(ModuleChipType chipType, SendDelegate myDele = null, bool CreateUserControl = true)
        {
            SetLCTDelegateInfo(myDele);

            ArrayChipMarker marker = ArrayChipMarker.Instance;
            List<ChipConfig> listConfigs = marker.GetChipInfo();
            int chipCode;
            ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.GroupCode == chipType.ChipCode);
            if (chipInfoTemp != null)
            {
                chipCode = chipInfoTemp.ChipCode;
            }
            else
            {
                chipCode = chipType.ChipCode;
            }

            ReceiverCard newReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(chipCode));
            CommonConstValue.Instance.ReceiverCardInstance = newReceiverCard;
            CommonConstValue.Instance.ReceiverCardInstance.Is3thApp = true;
            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);


            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType = chipCode;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            if (chipInfoTemp != null)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro = (byte)chipInfoTemp.DriverTypePro;
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeTypePro = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            }

            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups = newReceiverCard.ConstData.ChipRegisterGroups;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam = newReceiverCard.ConstData.CapabilityParam;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParam = newReceiverCard.ConstData.DecodeParam;
            CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam = newReceiverCard.VarData.DisplayParam;

            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);

            if (chipType == ModuleChipType.Chip_MBS7264)
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV2;
            }
            else
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV5;
            }

            if (CommonConstValue.Instance.ReceiverCardInstance.ChipList != null)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ChipList = null;
            }

            if (!CreateUserControl)
            {
                return;
            }
            string chipMainType = (string)(ModuleChipType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            BindUserControl = ChipFactoryHelper.CreateUserControl(chipMainType, ModuleDecodeType.Decode_NL9709.ToString(), ChipCommon.Enums.TransferState.Default, out bool hasModify, true);
        }


        /// <summary>
        /// Uses chipType's code directly, with no catalogue lookup; the caller supplies the driver
        /// type and decode chip type, which are written to the first module and the cabinet. A
        /// non-null chipVersion is logged as JSON and stored as the card's DriverChipVersion, which
        /// UpdateChipVersionInfo needs later.
        /// </summary>
        public static void Init(ModuleChipType chipType, int driverTypePro, int decodeType, ChipLibVersion chipVersion, SendDelegate myDele = null, bool CreateUserControl = true)
        {
            SetLCTDelegateInfo(myDele);


            ReceiverCard newReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse((int)chipType));
            CommonConstValue.Instance.ReceiverCardInstance = newReceiverCard;
            CommonConstValue.Instance.ReceiverCardInstance.Is3thApp = true;
            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType = (int)chipType;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            if (chipVersion != null)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = "驱动版本号参数,chipVersion is " + JsonConvert.SerializeObject(chipVersion) });
                CommonConstValue.Instance.ReceiverCardInstance.ConstData.DriverChipVersion = GetDriverChipLib(chipVersion);
            }
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro = (byte)driverTypePro;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeChipType = decodeType;
            // The decode type pro follows the driver type just written, so both carry
            // driverTypePro.
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDecodeTypePro = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;

            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups = newReceiverCard.ConstData.ChipRegisterGroups;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam = newReceiverCard.ConstData.CapabilityParam;

            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParam = newReceiverCard.ConstData.DecodeParam;
            CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam = newReceiverCard.VarData.DisplayParam;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParamCBB = newReceiverCard.ConstData.DecodeParamCBB;

            CommonConstValue.Instance.ReceiverCardInstance.UpdateRecivedCardParamByCabinetStruct(true);

            if (chipType == ModuleChipType.Chip_MBS7264)
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV2;
            }
            else
            {
                CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = FreVerionEnum.HzV5;
            }

            if (CommonConstValue.Instance.ReceiverCardInstance.ChipList != null)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ChipList = null;
            }
            if (!CreateUserControl)
            {
                return;
            }
            string chipMainType = (string)(ModuleChipType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            // As in the first overload, the control factory receives the enum text for decodeType.
            var decodeMainType = (ModuleDecodeType)decodeType;
            if (ModuleDecodeType.IsDefined(typeof(ModuleDecodeType), decodeType))
            {
                decodeMainType = (ModuleDecodeType)decodeType;
            }
            BindUserControl = ChipFactoryHelper.CreateUserControl(chipMainType, decodeMainType.ToString(), ChipCommon.Enums.TransferState.Default, out bool hasModify, true);
        }




        /// <summary>
        /// Changes only the sub-version of an already initialised driver version, then refreshes
        /// the bound control when Init built one; the main version is only checked for validity.
        /// </summary>
        public static void UpdateChipVersionInfo(ChipLibVersion chipVersion)
        {
            // An unknown main version is logged inside GetMainVersion and nothing changes.
            if (!GetMainVersion(chipVersion, out MainVersion version))
            {
                return;
            }
            // In this class only the Init overload that takes a chipVersion sets
            // DriverChipVersion, so this needs that call first.
            if (CommonConstValue.Instance.ReceiverCardInstance == null || CommonConstValue.Instance.ReceiverCardInstance.ConstData.DriverChipVersion == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "无效驱动版本号参数" });
                return;
            }
            // MainVer and Revision keep the values stored by Init.
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.DriverChipVersion.SubVer = chipVersion.SubVer;
            BindUserControl?.RefreshData();
        }

        /// <summary>
        /// 更新频率值
        /// </summary>
        /// <param name="frequency"></param>
        public static void UpdateFrequency(float frequency)
        {
            // Builds a fixed-value model at the given frequency; both range bounds are fixedValue,
            // which is 60.
            AddFrequencyModel model = new AddFrequencyModel()
            {
                FixedValue = frequency,
                FrequencyType = Nova.DMLayer.Object.FrequencyTypeEnum.FixedValue,
                RangeValueMax = fixedValue,
                RangeValueMin = fixedValue
            };
            // Without a card nothing is changed; the edit goes to the first chip in its ChipList.
            if (CommonConstValue.Instance == null || CommonConstValue.Instance.ReceiverCardInstance == null)
            {
                return;
            }
            var mainChip = CommonConstValue.Instance.ReceiverCardInstance.ChipList[0];
            mainChip.EditFrequency(model);
        }


        /// <summary>
        /// 根据当前驱动芯片和型号获取芯片名称
        /// </summary>
        /// <param name="ChipID"></param>
        /// <param name="DriverTypePro"></param>
        /// <param name="chipRealID"></param>
        /// <returns></returns>
        public static string GetChipName(int ChipID, int DriverTypePro, out int chipRealID)
        {
            ArrayChipMarker marker = ArrayChipMarker.Instance;
            List<ChipConfig> listConfigs = marker.GetChipInfo();
            // Matches on base chip code and driver type together. With a non-zero driver type, the
            // found entry's GroupCode is the real ID: ChipID 3 with type 2 and an entry with
            // GroupCode 5 gives 5 and that entry's name. Otherwise the real ID stays ChipID.
            ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.ChipCode == ChipID && r.DriverTypePro == DriverTypePro);

            if (chipInfoTemp != null && DriverTypePro != 0)
            {
                chipRealID = chipInfoTemp.GroupCode;
                return chipInfoTemp.ChipDisplayName;
            }
            chipRealID = ChipID;
            // A chip that the catalogue does not hold has no name.
            return chipInfoTemp?.ChipDisplayName;
        }
        /// <summary>
        /// 根据模组中的芯片类型及驱动类型获取真实是什么芯片，弃用原来模组设置的芯片
        /// </summary>
        /// <param name="mainchipType"></param>
        /// <param name="driverTypePro"></param>
        /// <param name="realchipType"></param>
        public static void GetRealChipID(int mainchipType, int driverTypePro, out int realchipType)
        {
            // A zero driver type means the module chip is already the real chip, so no lookup is
            // made.
            if (driverTypePro == 0)
            {
                realchipType = mainchipType;
            }
            else
            {
                ArrayChipMarker marker = ArrayChipMarker.Instance;
                List<ChipConfig> listConfigs = marker.GetChipInfo();
                // Without an entry for this chip and driver type, the module chip code is kept.
                ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.ChipCode == mainchipType && r.DriverTypePro == driverTypePro);
                if (chipInfoTemp != null)
                {
                    realchipType = chipInfoTemp.GroupCode;
                }
                else
                {
                    realchipType = mainchipType;
                }
            }
        }

        /// <summary>
        /// 根据真实芯片获取驱芯片和驱动类型
        /// </summary>
        /// <param name="chipCode"></param>
        /// <param name="mainchipType"></param>
        /// <param name="driverTypePro"></param>
        public static void GetMainChipID(int chipCode, out int mainchipType, out int driverTypePro)
        {
            ArrayChipMarker marker = ArrayChipMarker.Instance;
            List<ChipConfig> listConfigs = marker.GetChipInfo();
            // Reverse of GetRealChipID: a group code yields its base ChipCode and DriverTypePro,
            // and any other code is returned as the main chip with driver type 0.
            ChipConfig chipInfoTemp = listConfigs.FirstOrDefault(r => r.GroupCode == chipCode);
            if (chipInfoTemp != null)
            {
                mainchipType = chipInfoTemp.ChipCode;
                driverTypePro = chipInfoTemp.DriverTypePro;
            }
            else
            {
                mainchipType = chipCode;
                driverTypePro = 0;
            }
        }

        /// <summary>
        /// Copies the main version, sub-version and revision into the card-side version type that
        /// Init stores.
        /// </summary>
        private static ChipLibCardVersion GetDriverChipLib(ChipLibVersion chipVersion)
        {
            var driverChip = new ChipLibCardVersion();
            driverChip.MainVer = chipVersion.MainVer;
            driverChip.SubVer = chipVersion.SubVer;
            driverChip.Revision = chipVersion.Revision;
            return driverChip;
        }

        private static bool GetMainVersion(ChipLibVersion chipVersion, out MainVersion mainVersion)
        {

            // Parses the number text, which Enum.TryParse accepts for any number; a MainVer that
            // MainVersion does not define is then rejected by Enum.IsDefined and logged.
            if (!Enum.TryParse(chipVersion.MainVer.ToString(), out MainVersion dstVersion) || !Enum.IsDefined(typeof(MainVersion), dstVersion))
            {
                // On failure the out value is Version_Default, so the caller still gets a defined
                // member.
                mainVersion = MainVersion.Version_Default;

                LogHelper.WriteLog(new MsgInfo() { Caption = "无效驱动版本号参数,chipVersion is " + JsonConvert.SerializeObject(chipVersion) });
                return false;
            }
            mainVersion = dstVersion;
            return true;
        }
    }
}
