/*
 * Static helpers for drive chips and scan rows. They give a fixed channel count per chip, lists of
 * scan-row code arrays and the row that is scanned first. They also check that a row-code array
 * covers the scan count and tell whether the row codes run downward. None of the methods keeps
 * state.
 */
using System.Collections.Generic;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// 模组芯片与扫描线的辅助计算
    /// </summary>
    public static class ModuleHelper
    {
        #region 芯片

        /// <summary>
        /// 获取单个芯片的输出通道数，此处的芯片均为16通道恒流驱动
        /// </summary>
        /// <param name="chip">芯片类型</param>
        /// <returns>通道数</returns>
        public static int GetChipChannelCnt(ModuleChipType chip)
        {
            // Returns 16 for every chip type.
            return 16;
        }

        #endregion

        #region 扫描线

        /// <summary>
        /// 获取固件的扫描线列表：n从1到16（SC660到64），每项为行码0..n-1
        /// </summary>
        /// <param name="linesList">扫描线列表</param>
        /// <param name="isSc660">是否SC660</param>
        public static void GetInherentScanLineList(ref List<byte[]> linesList, bool isSc660 = false)
        {
            // SC660 gets 64 arrays, otherwise 16; item k holds the codes 0..k.
            AddScanLines(linesList, isSc660 ? 64 : 16);
        }

        /// <summary>
        /// 获取模组的扫描线列表：n从1到128，每项为行码0..n-1
        /// </summary>
        /// <param name="linesList">扫描线列表</param>
        public static void GetModuleScanLineList(ref List<byte[]> linesList)
        {
            // The longest item is 0..127, which still fits in a byte.
            AddScanLines(linesList, 128);
        }

        /// <summary>
        /// 实际扫描数转为逻辑扫描数，各扫描类型均逐行扫描，两者相等
        /// </summary>
        /// <param name="realScanMode">实际扫描数</param>
        /// <param name="isSc660">是否SC660</param>
        /// <returns>逻辑扫描数</returns>
        public static int RealScanModeToLogical(int realScanMode, bool isSc660 = false)
        {
            // Returns the real scan count unchanged, so callers such as the validity check below
            // work with the real count directly.
            return realScanMode;
        }

        /// <summary>
        /// 获取行偏移：行码为0（最先扫描）的行号，没有时为0
        /// </summary>
        /// <param name="scanABCDCode">扫描行码</param>
        /// <param name="logicalScanNum">逻辑扫描数</param>
        /// <param name="isSc660">是否SC660</param>
        /// <returns>行偏移</returns>
        public static int GetLineBias(byte[] scanABCDCode, int logicalScanNum, bool isSc660 = false)
        {
            // scanABCDCode must have at least logicalScanNum entries, or the index throws.
            // Example: {0,1,2,3} gives 0 and {3,2,1,0} gives 3. An array with no 0 among the
            // checked entries also gives 0, the same result as when row 0 has code 0.
            for (int j = 0; j < logicalScanNum; j++)
            {
                if (scanABCDCode[j] == 0)
                {
                    return j;
                }
            }
            return 0;
        }

        /// <summary>
        /// 获取行偏移：行码为0（最先扫描）的行号，没有时为0
        /// </summary>
        /// <param name="isNewCode">是否新扫描行码</param>
        /// <param name="scanABCDCode">扫描行码</param>
        /// <param name="logicalScanNum">逻辑扫描数</param>
        /// <returns>行偏移</returns>
        public static int GetLineBias(bool isNewCode, byte[] scanABCDCode, int logicalScanNum)
        {
            // Delegates to the array overload, with isSc660 left false.
            return GetLineBias(scanABCDCode, logicalScanNum);
        }

        /// <summary>
        /// 检查扫描行码是否有效：已设置且每一扫都有行码
        /// </summary>
        /// <param name="newScanABCDCode">扫描行码</param>
        /// <param name="scanType">扫描类型</param>
        /// <returns>有效返回true</returns>
        public static bool CheckMouduleInfoValid(byte[] newScanABCDCode, ModuleScanType scanType)
        {
            // The null test comes first, so a missing array returns false instead of throwing;
            // entries beyond the scan count are allowed.
            return newScanABCDCode != null && newScanABCDCode.Length >= RealScanModeToLogical((int)scanType);
        }

        /// <summary>
        /// 获取扫描顺序：行码递减（后续扫描位于第一行之上）为Parallel，否则为Serial
        /// </summary>
        /// <param name="scanABCDCode">扫描行码</param>
        /// <returns>扫描顺序</returns>
        public static ModuleScanSequenceType GetScanSequenceType(byte[] scanABCDCode)
        {
            // Only the first and last codes are compared: {3,2,1,0} gives Parallel, while
            // {0,1,2,3}, equal ends or a single entry give Serial. An empty array throws.
            if (scanABCDCode[0] > scanABCDCode[scanABCDCode.Length - 1])
            {
                return ModuleScanSequenceType.Parallel;
            }
            return ModuleScanSequenceType.Serial;
        }

        /// <summary>
        /// 加入n从1到maxLines的扫描线，每项为行码0..n-1
        /// </summary>
        private static void AddScanLines(List<byte[]> linesList, int maxLines)
        {
            for (int n = 1; n <= maxLines; n++)
            {
                // Each item is a new array, so a caller can change one without affecting the
                // others.
                byte[] lines = new byte[n];
                for (int i = 0; i < n; i++)
                {
                    lines[i] = (byte)i;
                }
                linesList.Add(lines);
            }
        }

        #endregion
    }
}
