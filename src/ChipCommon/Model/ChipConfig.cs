namespace ChipCommon.Model
{
    /// <summary>
    /// 芯片库中的一个芯片
    /// </summary>
    public class ChipConfig
    {
        /// <summary>
        /// 显示名
        /// </summary>
        public string ChipDisplayName { get; set; }

        /// <summary>
        /// 芯片编码
        /// </summary>
        public int ChipCode { get; set; }
    }
}
