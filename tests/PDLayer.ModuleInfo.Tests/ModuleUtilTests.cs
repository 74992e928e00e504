/*
 * Checks how ModuleUtil.ConvertRegularModuleToIrRegularModule turns a regular module into a
 * point-by-point irregular one. Each test takes TestModules.Regular, changes one setting (data
 * direction, scan code source, scan count, chip or an existing point list), converts it, and
 * compares the resulting points or the recounted driver chips.
 */
using System.Linq;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Module;

namespace PDLayer.ModuleInfo.Tests
{
    public class ModuleUtilTests
    {
        /// <summary>
        /// Writes each point as data group, scan and position digits run together, then X,Y;
        /// 103:3,2 is data group 1, scan 0, position 3 at column 3, row 2.
        /// </summary>
        private static string Points(LEDModuleObject module)
        {
            return string.Join(" ", module.IrregularPointInfoArray
                .Select(p => string.Format("{0}{1}{2}:{3},{4}", p.DataGroup, p.ScanNo, p.Position, p.X, p.Y)));
        }

        [Fact]
        public void ConvertRegularModule_GivesEveryPointPerDataGroupAndScan()
        {
            LEDModuleObject regular = TestModules.Regular();

            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(regular);

            // The 255,255 entry at position 2 comes out as -1,-1 in every scan and group; scan 1
            // lands one row below scan 0, and data group 1 starts at row 2.
            Assert.Equal(
                "000:0,0 001:1,0 002:-1,-1 003:3,0 010:0,1 011:1,1 012:-1,-1 013:3,1 " +
                "100:0,2 101:1,2 102:-1,-1 103:3,2 110:0,3 111:1,3 112:-1,-1 113:3,3",
                Points(module));
            Assert.Equal(new[] { new DataGroupDriverChipNumPair { DataGroup = 0, DriverChipNum = 1 }, new DataGroupDriverChipNumPair { DataGroup = 1, DriverChipNum = 1 } },
                module.DataGroupDriverChipNumPairArray);
            Assert.Equal(1, module.IsIrRegular);
            Assert.Equal(ModuleStatusType.Ok, module.Status);
            // The source keeps its null point list, so the conversion does not fill it in on the
            // object it was given.
            Assert.Null(regular.IrregularPointInfoArray);
        }

        [Fact]
        public void ConvertIrregularModule_KeepsItsPointsAndRecountsChips()
        {
            LEDModuleObject irregular = TestModules.Regular();
            // An irregular module with its own point list keeps that list unchanged, while the
            // chips are counted again from TotalPointInTable: 17 points give 2 chips per data
            // group, where 4 points gave 1.
            irregular.IsIrRegular = 1;
            irregular.TotalPointInTable = 17;
            irregular.IrregularPointInfoArray = new[] { new IrregularModulePointInfo { DataGroup = 1, ScanNo = 0, Position = 0, X = 7, Y = 9 } };

            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(irregular);

            Assert.Equal("100:7,9", Points(module));
            Assert.Equal(new[] { 2, 2 }, module.DataGroupDriverChipNumPairArray.Select(p => p.DriverChipNum));
            Assert.Equal(2, module.ChipNumber);
        }

        [Fact]
        public void Top2BottomModule_StepsScansAndDataGroupsAlongX()
        {
            LEDModuleObject regular = TestModules.Regular();
            // With Top2Bottom the table supplies Y, and scans and then data groups step along X:
            // scan 1 of group 0 is column 1, and group 1 starts at column 2.
            regular.DataDirectType = ModuleDataDirectionType.Top2Bottom;
            regular.PointTableData = new byte[] { 0, 0, 0, 1, 255, 255, 0, 3 };

            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(regular);

            Assert.Equal(
                "000:0,0 001:0,1 002:-1,-1 003:0,3 010:1,0 011:1,1 012:-1,-1 013:1,3 " +
                "100:2,0 101:2,1 102:-1,-1 103:2,3 110:3,0 111:3,1 112:-1,-1 113:3,3",
                Points(module));
        }

        [Fact]
        public void ModuleWithoutNewScanCode_TakesScanOrderFromScanABCDCode()
        {
            LEDModuleObject regular = TestModules.Regular();
            // With NewScanABCDCode null the order comes from ScanABCDCode, and {1,0} puts scan 0
            // on row 1 and scan 1 on row 0 in each group.
            regular.NewScanABCDCode = null;
            regular.ScanABCDCode = new byte[] { 1, 0 };
            regular.PointTableData = new byte[] { 0, 1, 1, 1, 255, 255, 3, 1 };

            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(regular);

            Assert.Equal(
                "000:0,1 001:1,1 002:-1,-1 003:3,1 010:0,0 011:1,0 012:-1,-1 013:3,0 " +
                "100:0,3 101:1,3 102:-1,-1 103:3,3 110:0,2 111:1,2 112:-1,-1 113:3,2",
                Points(module));
        }

        [Theory]
        [InlineData(ModuleChipType.Chip_LS9960, false, 1)]
        [InlineData(ModuleChipType.Chip_ICND2165, false, 1)]
        [InlineData(ModuleChipType.Chip_ICND2165, true, -1)]
        public void ModuleOver16Scans_StepsOneRowPerScanInCodeDirection(int chip, bool descending, int step)
        {
            LEDModuleObject regular = TestModules.Regular();
            regular.DriverChipType = chip;
            // One data group and a single point at row 40: scan i lands on row 40 + i*step, so the
            // descending code 31..0 walks up to row 9.
            regular.ScanType = ModuleScanType.Scan_32;
            regular.DataGroup = 1;
            regular.TotalPointInTable = 1;
            regular.PointTableData = new byte[] { 0, 40 };
            regular.NewScanABCDCode = null;
            regular.ScanABCDCode = Enumerable.Range(0, 32).Select(i => (byte)(descending ? 31 - i : i)).ToArray();

            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(regular);

            Assert.Equal(Enumerable.Range(0, 32).Select(i => 40 + i * step), module.IrregularPointInfoArray.Select(p => p.Y));
        }

        [Theory]
        [InlineData(ModuleChipType.Chip_5639, null, 149)]
        [InlineData(ModuleChipType.Chip_5639, "5639_3IN1_XM", 169)]
        public void ChipCount_DependsOnChipAndItsDescription(int chip, string chipDesc, int pointsForTwoChips)
        {
            LEDModuleObject irregular = TestModules.Regular();
            irregular.IsIrRegular = 1;
            irregular.DriverChipType = chip;
            irregular.DriverChipDesc = chipDesc;
            // One default point keeps the module on the irregular path. The count goes from 1 to 2
            // exactly at pointsForTwoChips, which the XM description raises from 149 to 169.
            irregular.IrregularPointInfoArray = new[] { new IrregularModulePointInfo() };

            irregular.TotalPointInTable = pointsForTwoChips - 1;
            Assert.Equal(1, ModuleUtil.ConvertRegularModuleToIrRegularModule(irregular).ChipNumber);
            irregular.TotalPointInTable = pointsForTwoChips;
            Assert.Equal(2, ModuleUtil.ConvertRegularModuleToIrRegularModule(irregular).ChipNumber);
        }
    }
}
