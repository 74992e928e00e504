namespace Nova.DMLayer.Object.Module
{
    /// <summary>
    /// 数据组与该数据组驱动芯片数的对应
    /// </summary>
    public struct DataGroupDriverChipNumPair
    {
        /// <summary>
        /// 数据组
        /// </summary>
        public int DataGroup { get; set; }

        /// <summary>
        /// 驱动芯片数
        /// </summary>
        public int DriverChipNum { get; set; }
    }
}
