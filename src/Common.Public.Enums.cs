using System.Linq;

namespace Common.Public.Enums
{
    /// <summary>
    /// A driver chip, known by its chip code. Its name is what the chip scripts and the chip
    /// factory go by.
    /// </summary>
    public class ModuleChipType
    {
        public static readonly ModuleChipType Chip_CFD656A = new ModuleChipType(1, "CFD656A");

        public static readonly ModuleChipType Chip_MBS7264 = new ModuleChipType(2, "MBS7264");

        private static readonly ModuleChipType[] knownChips = { Chip_CFD656A, Chip_MBS7264 };

        private readonly string name;

        private ModuleChipType(int chipCode, string name)
        {
            ChipCode = chipCode;
            this.name = name;
        }

        public int ChipCode { get; }

        /// <summary>
        /// The known chip of that code, else a new one named by the code.
        /// </summary>
        public static explicit operator ModuleChipType(int chipCode)
        {
            return knownChips.FirstOrDefault(r => r.ChipCode == chipCode) ?? new ModuleChipType(chipCode, chipCode.ToString());
        }

        public static explicit operator int(ModuleChipType chipType)
        {
            return chipType.ChipCode;
        }

        public static implicit operator string(ModuleChipType chipType)
        {
            return chipType?.name;
        }
    }

    public static class ModuleChipTypeHelpher
    {
        public static ModuleChipType Parse(int chipCode)
        {
            return (ModuleChipType)chipCode;
        }
    }

    public enum ModuleDecodeType
    {
        Decode_NL9709
    }

    /// <summary>
    /// The frequency scheme of a receiving card.
    /// </summary>
    public enum FreVerionEnum
    {
        HzV2,
        HzV5,
        二代频率,
        三代频率
    }

    /// <summary>
    /// The main driver versions of the catalogue.
    /// </summary>
    public enum MainVersion
    {
        Version_Default,
        Version_1,
        Version_2
    }
}
