namespace Nova.DMLayer.Common
{
    /// <summary>
    /// 模组状态
    /// </summary>
    public enum ModuleStatusType
    {
        /// <summary>
        /// 正常
        /// </summary>
        Ok,

        /// <summary>
        /// 未设置异形点
        /// </summary>
        NoIrPoint
    }

    /// <summary>
    /// 模组数据方向
    /// </summary>
    public enum ModuleDataDirectionType
    {
        /// <summary>
        /// 从左到右，扫描沿Y方向递进
        /// </summary>
        Left2Right,

        /// <summary>
        /// 从上到下，扫描沿X方向递进
        /// </summary>
        Top2Bottom
    }

    /// <summary>
    /// 译码类型
    /// </summary>
    public enum ModuleDecodeType
    {
        /// <summary>
        /// 线性译码
        /// </summary>
        Linear,

        /// <summary>
        /// 交织译码
        /// </summary>
        Weaving
    }

    /// <summary>
    /// OE极性
    /// </summary>
    public enum ModuleOEPolarityType
    {
        /// <summary>
        /// 低有效
        /// </summary>
        LowEnable,

        /// <summary>
        /// 高有效
        /// </summary>
        HighEnable
    }

    /// <summary>
    /// 屏驱动方式
    /// </summary>
    public enum ModuleScreenDriverType
    {
        /// <summary>
        /// 并行驱动
        /// </summary>
        Parallel,

        /// <summary>
        /// 串行驱动
        /// </summary>
        Serial
    }

    /// <summary>
    /// 扫描顺序
    /// </summary>
    public enum ModuleScanSequenceType
    {
        /// <summary>
        /// 顺序扫描，后续扫描位于第一行之下
        /// </summary>
        Serial,

        /// <summary>
        /// 逆序扫描，后续扫描位于第一行之上
        /// </summary>
        Parallel
    }

    /// <summary>
    /// 扫描类型，值为实际扫描数
    /// </summary>
    public enum ModuleScanType
    {
        /// <summary>
        /// 静态
        /// </summary>
        Scan_1 = 1,

        /// <summary>
        /// 1/2扫
        /// </summary>
        Scan_2 = 2,

        /// <summary>
        /// 1/4扫
        /// </summary>
        Scan_4 = 4,

        /// <summary>
        /// 1/8扫
        /// </summary>
        Scan_8 = 8,

        /// <summary>
        /// 1/16扫
        /// </summary>
        Scan_16 = 16,

        /// <summary>
        /// 1/32扫
        /// </summary>
        Scan_32 = 32,

        /// <summary>
        /// 1/64扫
        /// </summary>
        Scan_64 = 64,

        /// <summary>
        /// 1/128扫
        /// </summary>
        Scan_128 = 128
    }
}
