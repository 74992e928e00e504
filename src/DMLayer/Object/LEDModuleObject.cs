/*
 * Holds every setting of one LED module as settable properties and can copy a module into another
 * object or into a new one. The copy duplicates each array and each irregular point. This lets a
 * clone be edited without touching its source, as the example does when it renames a clone and
 * changes its chip.
 */
using System;
using System.Linq;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.Module;

namespace Nova.DMLayer.Object
{
    /// <summary>
    /// LED模组属性
    /// </summary>
    public class LEDModuleObject
    {
        #region 属性

        /// <summary>
        /// 模组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 模组宽点数
        /// </summary>
        public int PixelCols { get; set; }

        /// <summary>
        /// 模组高点数
        /// </summary>
        public int PixelRows { get; set; }

        /// <summary>
        /// 数据方向类型
        /// </summary>
        public ModuleDataDirectionType DataDirectType { get; set; }

        /// <summary>
        /// 驱动芯片类型
        /// </summary>
        public ModuleChipType DriverChipType { get; set; }

        /// <summary>
        /// 驱动芯片类型扩展
        /// </summary>
        public byte DriverChipTypeExtend { get; set; }

        /// <summary>
        /// 驱动芯片属性
        /// </summary>
        public byte DriverTypePro { get; set; }

        /// <summary>
        /// 驱动芯片描述
        /// </summary>
        public string DriverChipDesc { get; set; }

        /// <summary>
        /// 译码类型
        /// </summary>
        public ModuleDecodeType DecType { get; set; }

        /// <summary>
        /// 译码属性
        /// </summary>
        public byte DecodeTypePro { get; set; }

        /// <summary>
        /// OE极性
        /// </summary>
        public ModuleOEPolarityType OEPolarity { get; set; }

        /// <summary>
        /// 扫描类型
        /// </summary>
        public ModuleScanType ScanType { get; set; }

        /// <summary>
        /// 此模组在点表中一共占用的点数
        /// </summary>
        public int TotalPointInTable { get; set; }

        /// <summary>
        /// 数据组数
        /// </summary>
        public byte DataGroup { get; set; }

        /// <summary>
        /// 模组状态
        /// </summary>
        public ModuleStatusType Status { get; set; }

        /// <summary>
        /// 点表数据，按(X,Y)成对存放第一数据组第一扫的点
        /// </summary>
        public byte[] PointTableData { get; set; }

        /// <summary>
        /// 数据组顺序
        /// </summary>
        public byte[] DataGroupSequence { get; set; }

        /// <summary>
        /// 扫描行码，第j项为扫描组第j行的行码
        /// </summary>
        public byte[] ScanABCDCode { get; set; }

        /// <summary>
        /// 新扫描行码
        /// </summary>
        public byte[] NewScanABCDCode { get; set; }

        /// <summary>
        /// RGB码
        /// </summary>
        public byte[] RGBCode { get; set; }

        /// <summary>
        /// 数据组控制的行
        /// </summary>
        public byte[] RowsCtrlByDataGroup { get; set; }

        /// <summary>
        /// 串行RGB码
        /// </summary>
        public byte[] SerialRGBCode { get; set; }

        /// <summary>
        /// 通道使能数据
        /// </summary>
        public byte[] ChannelEnableData { get; set; }

        /// <summary>
        /// 通道数据
        /// </summary>
        public byte[] ChannelData { get; set; }

        /// <summary>
        /// 各数据组的起始位置
        /// </summary>
        public byte[] StartPositionOfDataGroup { get; set; }

        /// <summary>
        /// 行偏移
        /// </summary>
        public int LineBias { get; set; }

        /// <summary>
        /// 芯片最小规律重复数
        /// </summary>
        public int ChipMinLawRepeatNumber { get; set; }

        /// <summary>
        /// 屏驱动方式
        /// </summary>
        public ModuleScreenDriverType ScreenDriverType { get; set; }

        /// <summary>
        /// 串行颜色数
        /// </summary>
        public byte SerialColorNum { get; set; }

        /// <summary>
        /// 串行每种颜色点数
        /// </summary>
        public byte SerialDotsNumPerColor { get; set; }

        /// <summary>
        /// 每数据组芯片数
        /// </summary>
        public byte ChipNumber { get; set; }

        /// <summary>
        /// 是否异形模组，1为异形
        /// </summary>
        public byte IsIrRegular { get; set; }

        /// <summary>
        /// 单芯片驱动点数
        /// </summary>
        public ushort OneChipDriverPointNumber { get; set; }

        /// <summary>
        /// 模组版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime { get; set; }

        /// <summary>
        /// 数据组与芯片数对应表
        /// </summary>
        public DataGroupDriverChipNumPair[] DataGroupDriverChipNumPairArray { get; set; }

        /// <summary>
        /// 异形点信息表
        /// </summary>
        public IrregularModulePointInfo[] IrregularPointInfoArray { get; set; }

        #endregion

        #region 复制

        /// <summary>
        /// 将全部属性复制到目标对象，数组复制一份，异形点逐个克隆
        /// </summary>
        /// <param name="target">目标对象</param>
        /// <returns>目标为空时返回false</returns>
        public bool CopyTo(LEDModuleObject target)
        {
            // A null target changes nothing and is reported by false rather than by an exception.
            if (target == null)
            {
                return false;
            }
            // Strings are shared rather than copied, which is harmless because a string cannot be
            // changed in place.
            target.Name = Name;
            target.PixelCols = PixelCols;
            target.PixelRows = PixelRows;
            target.DataDirectType = DataDirectType;
            // ModuleChipType is a struct, so the chip code is copied by value.
            target.DriverChipType = DriverChipType;
            target.DriverChipTypeExtend = DriverChipTypeExtend;
            target.DriverTypePro = DriverTypePro;
            target.DriverChipDesc = DriverChipDesc;
            target.DecType = DecType;
            target.DecodeTypePro = DecodeTypePro;
            target.OEPolarity = OEPolarity;
            target.ScanType = ScanType;
            target.TotalPointInTable = TotalPointInTable;
            target.DataGroup = DataGroup;
            target.Status = Status;
            // ?. keeps a null array null instead of throwing. Clone gives a new byte array with
            // the same contents, so a later write to either array is not seen by the other.
            target.PointTableData = (byte[])PointTableData?.Clone();
            target.DataGroupSequence = (byte[])DataGroupSequence?.Clone();
            target.ScanABCDCode = (byte[])ScanABCDCode?.Clone();
            target.NewScanABCDCode = (byte[])NewScanABCDCode?.Clone();
            target.RGBCode = (byte[])RGBCode?.Clone();
            target.RowsCtrlByDataGroup = (byte[])RowsCtrlByDataGroup?.Clone();
            target.SerialRGBCode = (byte[])SerialRGBCode?.Clone();
            target.ChannelEnableData = (byte[])ChannelEnableData?.Clone();
            target.ChannelData = (byte[])ChannelData?.Clone();
            target.StartPositionOfDataGroup = (byte[])StartPositionOfDataGroup?.Clone();
            target.LineBias = LineBias;
            target.ChipMinLawRepeatNumber = ChipMinLawRepeatNumber;
            target.ScreenDriverType = ScreenDriverType;
            target.SerialColorNum = SerialColorNum;
            target.SerialDotsNumPerColor = SerialDotsNumPerColor;
            target.ChipNumber = ChipNumber;
            target.IsIrRegular = IsIrRegular;
            target.OneChipDriverPointNumber = OneChipDriverPointNumber;
            target.Version = Version;
            // DateTime is a value type, so the time is copied.
            target.ModifyTime = ModifyTime;
            // Array.Clone copies the array only. Its elements are independent copies only if
            // DataGroupDriverChipNumPair is a value type, unlike the point array on the next line,
            // which clones each element.
            target.DataGroupDriverChipNumPairArray = (DataGroupDriverChipNumPair[])DataGroupDriverChipNumPairArray?.Clone();
            // Each point is copied with MemberwiseClone, and all its fields are ints, so the copy
            // shares nothing with the source. A null array stays null.
            target.IrregularPointInfoArray = IrregularPointInfoArray?.Select(item => item.Clone()).ToArray();
            // Every property of the class is copied above; a property added later needs its own
            // line here, or clones will leave it at its default.
            return true;
        }

        /// <summary>
        /// 复制一个相同的模组对象
        /// </summary>
        /// <returns>新的模组对象</returns>
        public LEDModuleObject Clone()
        {
            // Starts from a new object with all properties at their defaults, so anything CopyTo
            // does not set stays at its default in the clone.
            LEDModuleObject module = new LEDModuleObject();
            // The target is never null here, so CopyTo cannot return false and its result is not
            // checked.
            CopyTo(module);
            return module;
        }

        #endregion
    }
}
