using System;

namespace PDLayer.ModuleInfo
{ 
    /// <summary>
    /// Each name array here pairs by position with the enum of the same stem, so the enum value is
    /// used as an index into the array. In ModuleField, RegularCabinetField, BrightInfoField and
    /// ChildPropertyName the order matches the enum, and EndFlag equals the array length. For
    /// example, ModuleField holds 16 names, ModuleIndex.Status = 15 picks "Status", and
    /// ModuleIndex.EndFlag = 16 is one past the last name. Moving, inserting or removing a name in
    /// one of these arrays without the same change in its enum makes every later index return a
    /// different field name. Adding a field means adding the name and the enum member at the same
    /// position and moving EndFlag up by one. The arrays are public static and not readonly, so the
    /// field and its elements can be reassigned at run time, and every user of CommonData then sees
    /// the new name.
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 红外箱体物理层字段数组大小
        /// </summary>
        public static String[] IrRegularCabinetModuleField = new String[]{"ModuleGroupInCabinet", "ModuleSize", "ModulePosition"};

        /// <summary>
        /// 常规箱体物理层字段数组大小
        /// </summary>
        public static String[] RegularCabinetField = new String[] { "Name", "Width", "Height", "ModColsInCabinet", "ModRowsInCabinet", "PointTableData", "ModCascadeType", "Module" };

        /// <summary>
        /// 红外箱体物理层字段数组大小
        /// </summary>
        public static String[] IrRegularCabinetField = new String[] { "Name", "Width", "Height", "PhysicalDataGroupNum", "MaxSumOfScanPointInGroup",  "PointTableData", "ModuleList" };

        /// <summary>
        /// 模组物理层字段数组大小
        /// </summary>
        public static String[] ModuleField = new String[]{"Name", "PixelCols", "PixelRows", "DataDirectType", "DriverChipType", "DecType", "OEPolarity", "ScanType", "TotalPointInTable", "DataGroup", "PointTableData", "DataGroupSequence", "ScanABCDCode", "RGBCode", "RowsCtrlByDataGroup", "Status"};

        /// <summary>
        /// 亮度字符
        /// </summary>
        public static String[] BrightInfoField = new String[] { "RedGain", "GreenGain", "BlueGain", "RedBright", "GreenBright", "BlueBright" };

        /// <summary>
        /// 属性名称
        /// </summary>
        public static String[] PropertyName = new String[] {"Time", "Bright", "Gamma", "ColorTemp", "EndFlg"};

        /// <summary>
        /// 子属性名称
        /// </summary>
        public static String[] ChildPropertyName = new String[] { "Enable", "Value", "RedTableData" };

        /// <summary>
        /// 版本信息字段数组大小
        /// </summary>
        public static String[] VersionInfoField = new String[] { "Name", "SenderMCU", "SenderFPGA", "SenderAnotherFPGA","ScanBoardFPGA", "ScanBoardModel", "SenderModel", "ModuleMCU", "ScanBoardMCU", "ScanBoardMCUModel", "ScanBoardFontLib" };

        /// <summary>
        /// 模组信息字段枚举
        /// </summary>
        public enum ModuleIndex
        {
            /// <summary>
            /// 模组名称
            /// </summary>
            Name = 0,

            /// <summary>
            /// 模组宽点数
            /// </summary>
            PixelCols = 1,

            /// <summary>
            ///  模组高点数
            /// </summary>
            PixelRows = 2,

            /// <summary>
            ///  数据方向类型
            /// </summary>
            DataDirectType = 3,

            /// <summary>
            ///  模组驱动芯片类型
            /// </summary>
            DriverChipType = 4,

            /// <summary>
            ///  译码类型
            /// </summary>
            DecType = 5,

            /// <summary>
            ///  模组OE极性
            /// </summary>
            OEPolarity = 6,

            /// <summary>
            ///  扫描类型
            /// </summary>
            ScanType = 7,

            /// <summary>
            ///  此模组在点表开始和结束中一共占用的点数
            /// </summary>
            TotalPointInTable = 8,

            /// <summary>
            ///  数据组数
            /// </summary>
            DataGroup = 9,

            /// <summary>
            ///  数据组及数据组内数据的按列顺序存储的关于此模组在点表中点的信息
            /// </summary>
            PointTableData = 10,

            /// <summary>
            ///  数据组内数据顺序
            /// </summary>
            DataGroupSequence = 11,

            /// <summary>
            ///  扫描ABCD对应的逻辑值，表征线性译码的逻辑值
            /// </summary>
            ScanABCDCode = 12,

            /// <summary>
            ///  RGB的逻辑值，表征数据线与RGB的对应关系
            /// </summary>
            RGBCode = 13,

            /// <summary>
            ///  数据组控制的行，1表示数据组只控制模组的一行，2表示数据组均控制模组的两行
            /// </summary>
            RowsCtrlByDataGroup = 14,

            /// <summary>
            /// 模块状态标志（隐藏字段）
            /// </summary>
            Status = 15,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 16
        }

        /// <summary>
        /// 红外箱体信息字段枚举
        /// </summary>
        public enum IrRegularCabinetIndex
        {
            /// <summary>
            /// 箱体名称
            /// </summary>
            Name = 0,

            /// <summary>
            /// 箱体宽度
            /// </summary>
            Width = 1,

            /// <summary>
            ///  箱体高度
            /// </summary>
            Height = 2,

            /// <summary>
            ///  物理数据组数量(红外卡)
            /// </summary>
            PhysicalDataGroupNum = 3,

            /// <summary>
            /// 物理数据组内一组最大扫描点数量
            /// </summary>
            MaxSumOfScanPointInGroup = 4,

            /// <summary>
            ///  箱体内模块状态
            /// </summary>
            PointTableData,

            /// <summary>
            ///  箱体内模块信息
            /// </summary>
            ModuleList,

            /// <summary>
            /// 平抽配置列表
            /// </summary>
            pumpGroupsLines,

            /// <summary>
            /// 平抽去掉屏宽度列表
            /// </summary>
            PumpWidthReduction,

            /// <summary>
            /// 平抽去掉屏高度列表
            /// </summary>
            PumpHeightReduction,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag
        }

        /// <summary>
        /// 红外箱体物理层字段枚举
        /// </summary>
        public enum IrRegularCabinetModuleIndex
        {
            /// <summary>
            /// 该模组所属的箱体号
            /// </summary>
            ModuleGroupInCabinet = 0,

            /// <summary>
            /// 此模组的宽高点数信息
            /// </summary>
            ModuleSize = 1,

            /// <summary>
            /// 模组在物理数据组中的起始行列号,用于指示模块开始构造指针位置
            /// </summary>
            ModulePosition,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag
        }

        /// <summary>
        /// 亮度信息字段枚举
        /// </summary>
        public enum BrightInfoIndex
        {
            /// <summary>
            /// 红色增益值
            /// </summary>
            RedGain = 0,

            /// <summary>
            /// 绿色增益值
            /// </summary>
            GreenGain = 1,

            /// <summary>
            /// 蓝色增益值
            /// </summary>
            BlueGain = 2,

            /// <summary>
            /// 红色亮度值
            /// </summary>
            RedBright = 3,

            /// <summary>
            /// 绿色亮度值
            /// </summary>
            GreenBright = 4,

            /// <summary>
            /// 蓝色亮度值
            /// </summary>
            BlueBright = 5,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 6
        }

        /// <summary>
        /// 常规箱体信息字段枚举
        /// </summary>
        public enum RegularCabinetIndex
        {
            /// <summary>
            /// 箱体名称
            /// </summary>
            Name = 0,

            /// <summary>
            /// 箱体宽度
            /// </summary>
            Width = 1,

            /// <summary>
            /// 箱体高度
            /// </summary>
            Height = 2,

            /// <summary>
            /// 此箱体内模组列数
            /// </summary>
            ModColsInCabinet = 3,

            /// <summary>
            /// 此箱体内模组行数
            /// </summary>
            ModRowsInCabinet = 4,

            /// <summary>
            /// 点表数据
            /// </summary>
            PointTableData = 5,

            /// <summary>
            /// 模组级联方式
            /// </summary>
            ModCascadeType = 6,

            /// <summary>
            /// 箱体内模组信息
            /// </summary>
            Module = 7,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 8
        }

        /// <summary>
        /// 版本信息字段枚举
        /// </summary>
        public enum VersionInfoIndex
        {
            /// <summary>
            /// 模组信息文件名称
            /// </summary>
            Name = 0,

            /// <summary>
            /// 发送卡MCU程序版本信息
            /// </summary>
            SenderMCU = 1,

            /// <summary>
            /// 发送卡FPGA程序版本信息
            /// </summary>
            SenderFPGA = 2,

            /// <summary>
            /// 发送卡另外一套FPGA程序版本信息
            /// </summary>
            SenderAnotherFPGA = 7,

            /// <summary>
            /// 接收卡Bin文件版本信息
            /// </summary>
            ScanBoardFPGA = 3,

            /// <summary>
            /// 接收卡型号
            /// </summary>
            ScanBoardModel = 4,

            /// <summary>
            /// 发送卡型号
            /// </summary>
            SenderModel = 5,

            /// <summary>
            /// 模组MCU程序版本信息
            /// </summary>
            ModuleMCU = 8,

            /// <summary>
            /// 接收卡MCU程序版本信息
            /// </summary>
            ScanBoardMCU = 9,

            /// <summary>
            /// 接收卡MCU型号
            /// </summary>
            ScanBoardMCUModel = 10,

            /// <summary>
            /// 接收卡字库版本
            /// </summary>
            ScanBoardFontLib = 11,


            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 6
        }

        /// <summary>
        /// 属性信息字段枚举
        /// </summary>
        public enum PropertyNameIndex
        {
            /// <summary>
            /// 时间纠正相关属性
            /// </summary>
            Time = 0,

            /// <summary>
            /// 亮度相关属性
            /// </summary>
            Bright = 1,

            /// <summary>
            /// 伽马调节相关属性
            /// </summary>
            Gamma = 2,

            /// <summary>
            /// 色温调节相关属性
            /// </summary>
            ColorTemp = 3,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 4,
        }

        /// <summary>
        /// 属性信息字段枚举
        /// </summary>
        public enum ChildPropertyNameIndex
        {
            /// <summary>
            /// Data属性使能位
            /// </summary>
            Enable = 0,

            /// <summary>
            /// 实际数据值
            /// </summary>
            Value = 1,

            /// <summary>
            /// 伽马数据列表RED，目前仅针对伽马属性有效
            /// </summary>
            RedTableData = 2,

            /// <summary>
            /// 是否是成员变量标志
            /// </summary>
            EndFlag = 3,
        }
    }

    /// <summary>
    /// Only Draw has an explicit value, so the members are Draw = 0, Cut = 1, PumpRow = 2 and
    /// PumpCol = 3 by declaration order. Inserting a member ahead of an existing one shifts the
    /// numbers of all later members. Any place that stores or compares these as integers would then
    /// read a different edit type.
    /// </summary>
    public enum ModuleEditType
    {
        /// <summary>
        /// The Description text is display text read through System.ComponentModel reflection. It
        /// is separate from the member name, so renaming a member leaves its displayed text
        /// unchanged, and changing the text leaves the numeric value unchanged.
        /// </summary>
        [System.ComponentModel.Description("描点")]
        Draw = 0,
        [System.ComponentModel.Description("裁剪")]
        Cut,
        /// <summary>
        /// PumpRow and PumpCol are separate values, 2 and 3, so code can tell a row edit from a
        /// column edit by the value alone. Their order must be kept to hold those numbers.
        /// </summary>
        [System.ComponentModel.Description("抽行")]
        PumpRow,
        [System.ComponentModel.Description("抽列")]
        PumpCol,
    }
}
