/*
 * Builds, once for the process, a list of chip entries from every constant of ModuleChipType whose
 * name starts with Chip_, and hands that one shared list to every caller, including
 * ModuleChipType.ToString.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Nova.DMLayer.Common;

namespace ChipCommon.Model
{
    /// <summary>
    /// 芯片库：每个ModuleChipType芯片常量一项
    /// </summary>
    public class ArrayChipMarker
    {
        private const string ChipPrefix = "Chip_";

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static ArrayChipMarker Instance { get; } = new ArrayChipMarker();

        private readonly List<ChipConfig> _chipInfo;

        private ArrayChipMarker()
        {
            // IsLiteral keeps only const fields; each entry takes the name after the prefix and
            // the int value, so Chip_ICND2165 becomes display name ICND2165 with code 9.
            _chipInfo = typeof(ModuleChipType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsLiteral && field.Name.StartsWith(ChipPrefix))
                .Select(field => new ChipConfig
                {
                    ChipDisplayName = field.Name.Substring(ChipPrefix.Length),
                    ChipCode = (int)field.GetRawConstantValue()
                })
                .ToList();
        }

        /// <summary>
        /// 获取芯片库中的全部芯片
        /// </summary>
        /// <returns>芯片列表</returns>
        public List<ChipConfig> GetChipInfo()
        {
            // Returns the stored list itself, so a change made by one caller is seen by every
            // later lookup.
            return _chipInfo;
        }
    }
}
