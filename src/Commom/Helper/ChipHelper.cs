using Nova.DMLayer.Common;

namespace Commom.Helper
{
    /// <summary>
    /// 芯片辅助判断
    /// </summary>
    public static class ChipHelper
    {
        /// <summary>
        /// 是否小模组（XM）芯片：单颗驱动整个模组，芯片库显示名以"_XM"结尾
        /// </summary>
        /// <param name="chip">芯片类型</param>
        /// <returns>是XM芯片返回true</returns>
        public static bool IsXMDriverChip(ModuleChipType chip)
        {
            return chip.ToString().EndsWith("_XM");
        }
    }
}
