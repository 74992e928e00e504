namespace PDLayer.ModuleInfo
{
    /// <summary>
    /// Constants are compiled into every assembly that references them, so changing a value such as
    /// the 128 points per scan or the 1 to 8 DataGroup range means rebuilding those assemblies too.
    /// </summary>
    public class ModuleDrawConstant
    {
        /// <summary>
        /// 默认的每个datagroup中的chip数量，用于猛玻璃及平动扫描等类型，若未来出现玻璃或其他类型，需修改此常量或提取至对应界面作为配置项
        /// </summary>
        public const int DEFAULT_DRIVER_CHIP_NUM_PER_DATAGROUP = 2;

        /// <summary>
        /// 默认的每个datagroup中的虚拟点数量，虚拟点数量等于（x％16）的余数
        /// </summary>
        public const int DEFAULT_VIRTUAL_POINT_NUM = 1;

        /// <summary>
        /// 默认的每次扫描点数量，涉及到点列加载及点列sample时用到
        /// </summary>
        public const int DEFAULT_POINTS_NUM_PER_SCAN = 128;

        /// <summary>
        /// 虚拟点X坐标
        /// </summary>
        public const int VIRTUAL_POINT_X = -1;

        /// <summary>
        /// 虚拟点Y坐标
        /// </summary>
        public const int VIRTUAL_POINT_Y = -1;

        /// <summary>
        /// X coordinate of an invalid point. It is -5, not the virtual point's -1, so a coordinate
        /// check can tell invalid points from virtual ones.
        /// </summary>
        public const int INVALID_POINT_X = -5;

        /// <summary>
        /// 无效点Y坐标
        /// </summary>
        public const int INVALID_POINT_Y = -5;

        /// <summary>
        /// 切宽模式
        /// </summary>
        public const string CUT_MODE_STR = "V";

        /// <summary>
        /// cutlist中最大元素数
        /// </summary>
        public const int MAX_LENGTH_OF_CUT_RECORD_LIST = 100;

        //New HW 对应数据
        /// <summary>
        /// 最小DataGroup数量
        /// </summary>
        public const int MINI_DATA_GROUP_NUM = 1;
        /// <summary>
        /// 最大DataGroup数量
        /// </summary>
        public const int MAX_DATA_GROUP_NUM = 8;
    }
}
