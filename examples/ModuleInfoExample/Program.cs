/*
 * Runs the module example from start to finish. It builds one regular 8x8 module and clones it
 * under another name and chip, writes both to a library file, lists them back by index and then
 * removes the clone. It then converts the original to an irregular module, prints the scan-0
 * coordinates of each data group, saves that irregular module to its own file and reads it back to
 * compare the points. All output goes to the console, and all files go into one folder.
 */
using System;
using System.IO;
using System.Linq;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.Xml;
using PDLayer.ModuleInfo;

namespace ModuleInfoExample
{
    /// <summary>
    /// 示例：模组库文件、规则模组转异形模组、单个模组文件的保存与读取
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first command-line argument, when one is given, is the output folder; otherwise
            // a new temporary subdirectory is created for this run.
            string folder = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("ModuleInfoExample").FullName;
            // Needed when the folder comes from the argument and may not exist yet; for an
            // existing folder this call does nothing.
            Directory.CreateDirectory(folder);

            // 8x8点、ICND2165、1/4扫、2数据组：每扫一行8个点
            LEDModuleObject module = new LEDModuleObject
            {
                Name = "P5-8x8",
                PixelCols = 8,
                PixelRows = 8,
                DriverChipType = ModuleChipType.Chip_ICND2165,
                ScanType = ModuleScanType.Scan_4,
                TotalPointInTable = 8,
                DataGroup = 2,
                PointTableData = Enumerable.Range(0, 8).SelectMany(x => new[] { (byte)x, (byte)0 }).ToArray(),
                DataGroupSequence = new byte[] { 0, 1 },
                ScanABCDCode = new byte[] { 0, 1, 2, 3 },
                NewScanABCDCode = new byte[] { 0, 1, 2, 3 },
                RGBCode = new byte[] { 0, 1, 2, 3 },
                RowsCtrlByDataGroup = new byte[] { 4, 4 },
                StartPositionOfDataGroup = new byte[] { 0, 4 }
            };
            // Clone copies every array, so renaming the clone and changing its chip below leaves
            // the first module unchanged, and the library gets two distinct entries.
            LEDModuleObject second = module.Clone();
            second.Name = "P5-8x8-HX";
            second.DriverChipType = ModuleChipType.Chip_HX8865;

            // 模组库文件
            ModuleXml library = new ModuleXml(Path.Combine(folder, "ModuleLibrary.xml"), XmlFile.XmlFileFlag.Create, out bool created);
            library.AddModuleItem(module);
            library.AddModuleItem(second);
            library.GetModuleCount(out int count);
            Console.WriteLine("Library {0}: {1} modules", created ? "created" : "not created", count);
            // Reads each entry back by index 0..count-1 into a fresh object passed by ref.
            for (int i = 0; i < count; i++)
            {
                LEDModuleObject item = new LEDModuleObject();
                library.GetModuleItem(i, ref item);
                Console.WriteLine("  {0}: {1} {2}", i, item.Name, item.DriverChipType);
            }
            library.RemoveModuleItem(second);
            library.GetModuleCount(out count);
            Console.WriteLine("After removing {0}: {1} module(s)", second.Name, count);

            // 规则模组转异形模组
            LEDModuleObject irregular = ModuleUtil.ConvertRegularModuleToIrRegularModule(module);
            Console.WriteLine("Converted: status {0}, chips per data group {1}", irregular.Status,
                string.Join(" ", irregular.DataGroupDriverChipNumPairArray.Select(p => p.DataGroup + ":" + p.DriverChipNum)));
            // The module was built with DataGroup = 2, so groups 0 and 1 cover all of its data
            // groups.
            foreach (int dataGroup in new[] { 0, 1 })
            {
                Console.WriteLine("  scan 0, data group {0}: {1}", dataGroup, string.Join(" ", irregular.IrregularPointInfoArray
                    .Where(p => p.ScanNo == 0 && p.DataGroup == dataGroup).Select(p => p.X + "," + p.Y)));
            }

            // 单个模组文件
            string moduleFile = Path.Combine(folder, module.Name + ".xml");
            ModuleXml.SerialToXml(moduleFile, irregular);
            LEDModuleObject read = new LEDModuleObject();
            bool loaded = ModuleXml.DeserializeXml(moduleFile, ref read);
            // The point lists must match in the same order on data group, scan, position, X and Y;
            // OriginalX and OriginalY are not compared. A failed load counts as a mismatch without
            // the read point array being touched.
            bool same = loaded && read.IrregularPointInfoArray.Select(p => (p.DataGroup, p.ScanNo, p.Position, p.X, p.Y))
                .SequenceEqual(irregular.IrregularPointInfoArray.Select(p => (p.DataGroup, p.ScanNo, p.Position, p.X, p.Y)));
            // Reports 0 points when loading failed, so read's point array is only used after a
            // successful load.
            Console.WriteLine("Saved {0}; read back {1} points, {2}", moduleFile, loaded ? read.IrregularPointInfoArray.Length : 0,
                same ? "all match" : "MISMATCH");
        }
    }
}
