/*
 * Wraps an integer chip code in a struct that converts implicitly to and from int, so the int
 * constants can be assigned wherever a ModuleChipType is expected. ToString turns a code into a
 * name through the chip list that ArrayChipMarker builds from these same constants.
 * ConvertGroupChipId maps two chip and property combinations to another chip code.
 */
using System.Linq;
using ChipCommon.Model;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// 模组驱动芯片类型，值为芯片编码
    /// </summary>
    public struct ModuleChipType
    {
        #region 芯片编码

        public const int Chip_5638 = 1;
        public const int Chip_5638_AS = 2;
        public const int Chip_5639 = 3;
        public const int Chip_LS9960 = 4;
        public const int Chip_SM16389SF = 5;
        public const int Chip_HX8865 = 6;
        public const int Chip_ICND2260 = 7;
        public const int Chip_ICND2055 = 8;
        public const int Chip_ICND2165 = 9;
        public const int Chip_ICND1069 = 10;
        public const int Chip_CFD555B = 11;
        public const int Chip_CFD535A = 12;

        #endregion

        /// <summary>
        /// The default value of the struct has code 0, which no constant uses, so its ToString
        /// gives "0".
        /// </summary>
        private readonly int _chipCode;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="chipCode">芯片编码</param>
        public ModuleChipType(int chipCode)
        {
            _chipCode = chipCode;
        }

        /// <summary>
        /// 芯片类型转为芯片编码
        /// </summary>
        public static implicit operator int(ModuleChipType chipType)
        {
            return chipType._chipCode;
        }

        /// <summary>
        /// 芯片编码转为芯片类型
        /// </summary>
        public static implicit operator ModuleChipType(int chipCode)
        {
            return new ModuleChipType(chipCode);
        }

        /// <summary>
        /// 芯片名称："Chip_" + 芯片库中的显示名；芯片库中没有时为编码本身
        /// </summary>
        public override string ToString()
        {
            // Copied to a local because a lambda inside a struct cannot capture this.
            int chipCode = _chipCode;
            ChipConfig config = ArrayChipMarker.Instance.GetChipInfo().FirstOrDefault(x => x.ChipCode == chipCode);
            // Example: code 6 gives Chip_HX8865, while a code with no constant, such as 99, gives
            // "99".
            return config == null ? chipCode.ToString() : "Chip_" + config.ChipDisplayName;
        }

        /// <summary>
        /// 将芯片及其DriverTypePro变体换算为实际芯片
        /// </summary>
        /// <param name="chipType">芯片编码</param>
        /// <param name="driverTypePro">驱动芯片属性</param>
        /// <param name="chipIdxOfWholeMod">返回的实际芯片编码</param>
        /// <param name="chipIdx">返回的芯片属性序号</param>
        public static void ConvertGroupChipId(int chipType, byte driverTypePro, ref int chipIdxOfWholeMod, ref byte chipIdx)
        {
            // Example: ICND2165 (9) with property 2 becomes ICND1069 (10), and CFD555B (11) with
            // property 1 becomes CFD535A (12); any other pair keeps its own chip code.
            if (chipType == Chip_ICND2165 && driverTypePro == 2)
            {
                chipIdxOfWholeMod = Chip_ICND1069;
            }
            else if (chipType == Chip_CFD555B && driverTypePro == 1)
            {
                chipIdxOfWholeMod = Chip_CFD535A;
            }
            else
            {
                chipIdxOfWholeMod = chipType;
            }
            // The property value is passed back unchanged in every case.
            chipIdx = driverTypePro;
        }
    }
}
