/*
 * Builds the small regular module that the conversion and library tests start from. Each call
 * returns a new object, so a test can change it freely.
 */
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;

namespace PDLayer.ModuleInfo.Tests
{
    /// <summary>
    /// 测试用的规则模组
    /// </summary>
    internal static class TestModules
    {
        /// <summary>
        /// 4x4点、2数据组、1/2扫：每扫4个点表位置，第3个为虚拟点
        /// </summary>
        public static LEDModuleObject Regular(string name = "P10-4x4")
        {
            // PointTableData holds an X,Y byte pair for each of the TotalPointInTable positions,
            // so it has 8 bytes. The scan codes have one entry per scan of Scan_2, and the data
            // group arrays have one entry per each of the 2 groups.
            return new LEDModuleObject
            {
                Name = name,
                PixelCols = 4,
                PixelRows = 4,
                DataDirectType = ModuleDataDirectionType.Left2Right,
                DriverChipType = ModuleChipType.Chip_ICND2165,
                DecType = ModuleDecodeType.Linear,
                OEPolarity = ModuleOEPolarityType.HighEnable,
                ScanType = ModuleScanType.Scan_2,
                TotalPointInTable = 4,
                DataGroup = 2,
                Status = ModuleStatusType.Ok,
                PointTableData = new byte[] { 0, 0, 1, 0, 255, 255, 3, 0 },
                DataGroupSequence = new byte[] { 0, 1 },
                ScanABCDCode = new byte[] { 0, 1 },
                NewScanABCDCode = new byte[] { 0, 1 },
                RGBCode = new byte[] { 0, 1, 2, 3 },
                RowsCtrlByDataGroup = new byte[] { 2, 2 },
                StartPositionOfDataGroup = new byte[] { 0, 2 },
                Version = "1.0"
            };
        }
    }
}
