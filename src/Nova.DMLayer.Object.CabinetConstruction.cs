using Common.Public.Enums;

namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// The cabinet a receiving card drives: its modules and the chips they share.
    /// </summary>
    public class CabinetConstructionInfo
    {
        public ModuleInfo[] ModuleInfos { get; set; }

        public int ModuleDriverChipType { get; set; }

        public int ModuleDecodeChipType { get; set; }

        public int ModuleScanType { get; set; }

        public byte ModuleDriverTypePro { get; set; }

        public byte ModuleDecodeTypePro { get; set; }
    }

    /// <summary>
    /// One module of the cabinet.
    /// </summary>
    public class ModuleInfo
    {
        public int DriverChipType { get; set; }

        public int ScanType { get; set; }

        public int TotalPointInTable { get; set; }

        public int DataGroupCount { get; set; }

        public byte DriverTypePro { get; set; }

        public byte DecodeTypePro { get; set; }

        public ModuleDecodeType DecodeChipType { get; set; }

        public DataGroupDriverChipNumPair[] DataGroupDriverChipNumPairArray { get; set; }

        public ModuleGroupInfo[] ModuleGroupInfoArr { get; set; }
    }

    /// <summary>
    /// How many driver chips one data group of a module has.
    /// </summary>
    public class DataGroupDriverChipNumPair
    {
        public int DataGroup { get; set; }

        public int DriverChipNum { get; set; }
    }

    /// <summary>
    /// Where a data group of a module stands in the cabinet.
    /// </summary>
    public class ModuleGroupInfo
    {
        public int ConnectIndex { get; set; }

        public int DataGroupInModule { get; set; }

        public int DataGroupInCabinet { get; set; }
    }
}
