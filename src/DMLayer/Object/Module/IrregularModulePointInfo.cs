namespace Nova.DMLayer.Object.Module
{
    /// <summary>
    /// 异形模组中一个点的信息：所在数据组、扫描、点表位置及其在模组上的坐标
    /// </summary>
    public class IrregularModulePointInfo
    {
        /// <summary>
        /// 数据组
        /// </summary>
        public int DataGroup { get; set; }

        /// <summary>
        /// 扫描号
        /// </summary>
        public int ScanNo { get; set; }

        /// <summary>
        /// 点表中的位置
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// X坐标
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// 原始X坐标
        /// </summary>
        public int OriginalX { get; set; }

        /// <summary>
        /// 原始Y坐标
        /// </summary>
        public int OriginalY { get; set; }

        /// <summary>
        /// 复制一个相同的点信息
        /// </summary>
        /// <returns>新的点信息</returns>
        public IrregularModulePointInfo Clone()
        {
            return (IrregularModulePointInfo)MemberwiseClone();
        }
    }
}
