/*
 * Exercises ModuleXml in two ways: as a library file holding a list of modules, and as
 * single-module files. The library tests add, insert, read, remove and reopen items and check that
 * failures return false instead of throwing. The single-file tests write a converted module and
 * read it back from a path and from bytes. They also map old chip names together with a
 * DriverTypePro value to current chip codes, and reject missing, empty or unknown input.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Module;
using Nova.Xml;

namespace PDLayer.ModuleInfo.Tests
{
    public class ModuleXmlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temporary folder,
        /// and Dispose deletes that folder with all its files.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("moduleinfo").FullName;

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Lists item names in library order. An empty or unopened library gives "", and an index
        /// that fails to read shows as "?".
        /// </summary>
        private static string Names(ModuleXml library)
        {
            library.GetModuleCount(out int count);
            return string.Join(",", Enumerable.Range(0, count).Select(i =>
            {
                LEDModuleObject item = new LEDModuleObject();
                return library.GetModuleItem(i, ref item) ? item.Name : "?";
            }));
        }

        #region 模组库文件

        [Fact]
        public void ModuleLibrary_AddInsertReadRemoveAndReopen()
        {
            string file = Path.Combine(_folder, "Module.xml");
            ModuleXml library = new ModuleXml(file, XmlFile.XmlFileFlag.Create, out bool created);
            LEDModuleObject second = TestModules.Regular("B");
            second.DriverChipType = ModuleChipType.Chip_HX8865;
            // 3 is not a named ModuleScanType member, so reading it back shows that an unnamed
            // value survives the round trip.
            second.ScanType = (ModuleScanType)3;

            Assert.True(created);
            Assert.True(library.AddModuleItem(TestModules.Regular("A")));
            Assert.True(library.AddModuleItem(second));
            Assert.True(library.InsertModuleItem(0, TestModules.Regular("C")));
            library.Tag = "LED";
            // Inserting at 0 puts C in front of the two added items.
            Assert.Equal("C,A,B", Names(library));

            LEDModuleObject item = new LEDModuleObject();
            Assert.True(library.GetModuleItem(2, ref item));
            Assert.Equal(("B", 4, 4, ModuleDataDirectionType.Left2Right, ModuleChipType.Chip_HX8865, ModuleDecodeType.Linear),
                (item.Name, item.PixelCols, item.PixelRows, item.DataDirectType, (int)item.DriverChipType, item.DecType));
            Assert.Equal((ModuleOEPolarityType.HighEnable, (ModuleScanType)3, 4, (byte)2, ModuleStatusType.Ok),
                (item.OEPolarity, item.ScanType, item.TotalPointInTable, item.DataGroup, item.Status));
            Assert.Equal(second.PointTableData, item.PointTableData);
            Assert.Equal(second.DataGroupSequence, item.DataGroupSequence);
            Assert.Equal(second.ScanABCDCode, item.ScanABCDCode);
            Assert.Equal(second.RGBCode, item.RGBCode);
            Assert.Equal(second.RowsCtrlByDataGroup, item.RowsCtrlByDataGroup);

            // Removing index 0 drops C. Removing second by content drops B, and removing it a
            // second time finds no match and returns false.
            Assert.True(library.RemoveModuleItem(0));
            Assert.True(library.RemoveModuleItem(second));
            Assert.False(library.RemoveModuleItem(second));

            // 空或null的数组原样读回，仍能按内容删除
            LEDModuleObject empty = TestModules.Regular("D");
            // An empty array and a null array are both written out. The read at index 1 picks D,
            // because only A remains before it.
            empty.RGBCode = new byte[0];
            empty.RowsCtrlByDataGroup = null;
            Assert.True(library.AddModuleItem(empty));
            Assert.True(library.GetModuleItem(1, ref item));
            // Both come back as zero-length arrays, so null is not kept as null. Removing by
            // content still matches D afterwards.
            Assert.Equal((0, 0), (item.RGBCode.Length, item.RowsCtrlByDataGroup.Length));
            Assert.True(library.RemoveModuleItem(empty));

            // The tag and the removals were made on the first instance without any explicit save
            // call, yet the reopened file shows them.
            ModuleXml reopened = new ModuleXml(file, XmlFile.XmlFileFlag.Open, out bool opened);
            Assert.True(opened);
            Assert.Equal("LED", reopened.Tag);
            Assert.Equal("A", Names(reopened));
        }

        [Fact]
        public void ModuleLibrary_MissingFileOtherRootOrItemGivesFalse()
        {
            // A missing file opened with Open reports false and acts as an empty library with zero
            // items.
            ModuleXml missing = new ModuleXml(Path.Combine(_folder, "None.xml"), XmlFile.XmlFileFlag.Open, out bool opened);
            Assert.False(opened);
            Assert.Equal("", Names(missing));
            string otherRoot = Path.Combine(_folder, "Other.xml");
            // A file whose root element is not the one the library expects is also refused.
            File.WriteAllText(otherRoot, "<Other><Module /></Other>");
            new ModuleXml(otherRoot, XmlFile.XmlFileFlag.Open, out opened);
            Assert.False(opened);

            ModuleXml library = new ModuleXml(Path.Combine(_folder, "Module.xml"), XmlFile.XmlFileFlag.Create, out _);
            library.AddModuleItem(TestModules.Regular());
            LEDModuleObject item = new LEDModuleObject();
            // With one item, index 1 is out of range, so both the read and the remove return
            // false.
            Assert.False(library.GetModuleItem(1, ref item));
            Assert.False(library.RemoveModuleItem(1));
        }

        #endregion

        #region 单个模组文件

        [Fact]
        public void ModuleFile_SerialThenDeserializeFromFileAndBytes()
        {
            LEDModuleObject module = ModuleUtil.ConvertRegularModuleToIrRegularModule(TestModules.Regular());
            module.DriverTypePro = 1;
            module.ScreenDriverType = ModuleScreenDriverType.Serial;
            module.ChannelData = new byte[] { 5, 6 };
            // The sub folder does not exist yet, so the save succeeds only if SerialToXml creates
            // it.
            string file = Path.Combine(_folder, "sub", "P10.xml");

            Assert.True(ModuleXml.SerialToXml(file, module));
            LEDModuleObject fromFile = new LEDModuleObject();
            Assert.True(ModuleXml.DeserializeXml(file, ref fromFile));
            LEDModuleObject fromBytes = new LEDModuleObject();
            Assert.True(ModuleXml.DeserializeXml(File.ReadAllBytes(file), ref fromBytes));

            // 不带文件夹的文件名保存在当前目录
            string plainName = "P10-" + Guid.NewGuid() + ".xml";
            Assert.True(ModuleXml.SerialToXml(plainName, module));
            File.Delete(plainName);

            // Reading from a path and reading from the same file's bytes must give the same
            // fields.
            foreach (LEDModuleObject read in new[] { fromFile, fromBytes })
            {
                Assert.Equal((module.Name, (int)module.DriverChipType, module.DriverTypePro, module.ScanType, module.ScreenDriverType, module.IsIrRegular, module.Version),
                    (read.Name, (int)read.DriverChipType, read.DriverTypePro, read.ScanType, read.ScreenDriverType, read.IsIrRegular, read.Version));
                Assert.Equal(module.PointTableData, read.PointTableData);
                Assert.Equal(module.NewScanABCDCode, read.NewScanABCDCode);
                Assert.Equal(module.StartPositionOfDataGroup, read.StartPositionOfDataGroup);
                Assert.Equal(module.ChannelData, read.ChannelData);
                // SerialRGBCode was never set on the source, and it comes back as an empty array.
                Assert.Empty(read.SerialRGBCode);
                Assert.Equal(module.DataGroupDriverChipNumPairArray, read.DataGroupDriverChipNumPairArray);
                // The points are compared as tuples because IrregularModulePointInfo has no value
                // equality of its own. The driver chip pairs are structs, so they compare by value
                // directly.
                Assert.Equal(module.IrregularPointInfoArray.Select(p => (p.DataGroup, p.ScanNo, p.Position, p.X, p.Y)),
                    read.IrregularPointInfoArray.Select(p => (p.DataGroup, p.ScanNo, p.Position, p.X, p.Y)));
            }
        }

        [Theory]
        [InlineData("SM16509/SM16389SF", 0, ModuleChipType.Chip_SM16389SF, 0)]
        [InlineData("Chip_HX8863/8865", 0, ModuleChipType.Chip_HX8865, 0)]
        [InlineData("ICND2260TTL_V2.0", 0, ModuleChipType.Chip_ICND2260, 0)]
        [InlineData("Chip_ICND2165", 2, ModuleChipType.Chip_ICND1069, 0)]
        [InlineData("CFD555B", 1, ModuleChipType.Chip_CFD535A, 0)]
        [InlineData("CFD555B", 2, ModuleChipType.Chip_CFD555B, 2)]
        public void ModuleFile_OldChipNamesAndDriverTypeProPairs(string chipName, int driverTypePro, int chip, int newDriverTypePro)
        {
            // A minimal Config/Module document that carries only the chip name and DriverTypePro.
            string xml = "<Config><Module><DriverChipType>" + chipName + "</DriverChipType><DriverTypePro>" + driverTypePro + "</DriverTypePro></Module></Config>";
            LEDModuleObject module = new LEDModuleObject();

            Assert.True(ModuleXml.DeserializeXml(Encoding.UTF8.GetBytes(xml), ref module));

            // The same name can map to different chips depending on DriverTypePro. CFD555B with 1
            // gives Chip_CFD535A with DriverTypePro reset to 0, while with 2 it keeps both the
            // chip and the 2.
            Assert.Equal((chip, newDriverTypePro), ((int)module.DriverChipType, (int)module.DriverTypePro));
        }

        [Fact]
        public void ModuleFile_MissingFileEmptyBufferOrUnknownChipGivesFalse()
        {
            LEDModuleObject module = new LEDModuleObject();

            Assert.False(ModuleXml.DeserializeXml(Path.Combine(_folder, "None.xml"), ref module));
            Assert.False(ModuleXml.DeserializeXml(new byte[0], ref module));
            // A chip name that matches no known chip makes the whole read fail, not just that
            // field.
            Assert.False(ModuleXml.DeserializeXml(Encoding.UTF8.GetBytes("<Config><Module><DriverChipType>Chip_X1</DriverChipType></Module></Config>"), ref module));
        }

        #endregion
    }
}
