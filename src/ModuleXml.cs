/*
 * Stores LED module definitions in an XML file through the XmlFile base, and converts single
 * modules to and from a standalone XML document. ModuleXml addresses Config and Module elements
 * with a two-level scale index. It writes each module as name/value fields named by
 * CommonData.ModuleField and parses them back into LEDModuleObject by position 0 to 15.
 * LEDModulePropertyPacker copies a LEDModuleObject into itself and implements IXmlSerializable, so
 * XmlSerializer can write and read a wider set of fields. SerialDataConver holds the shared
 * dash-separated array encodings and the RGB code packing. The ModuleXml list operations share one
 * static lock and one instance index array, and set the index inside the lock before each base
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Nova.Xml;
using System.Xml;
using System.Xml.Schema;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Module;
using Nova.DMLayer.Common;
using ChipCommon;
using System.Xml.Linq;
namespace PDLayer.ModuleInfo
{
    /// <summary>
    /// 模组配置文件管理，提供读取、存储模组配置信息
    /// </summary>
    public class ModuleXml:XmlFile
    {

        #region 字段及属性

        /// <summary>
        /// Scale path reused by every call: element 0 selects the Config node and element 1 the
        /// Module entry. The list operations overwrite it inside lockObj before each base call.
        /// </summary>
        private int[] _scaleIndex = new int[2];
        /// <summary>
        /// Field names written for each module, filled once in the constructor from
        /// CommonData.ModuleField. Their positions must line up with the value indexes used in
        /// InsertModuleItem and GetModuleItem.
        /// </summary>
        private string[] _ModuleName = new string[CommonData.ModuleField.Length];
        /// <summary>
        /// Scratch buffer for one module's field text, refilled by every InsertModuleItem call
        /// while the lock is held.
        /// </summary>
        private string[] _ModuleValue = new string[CommonData.ModuleField.Length];

        /// <summary>
        /// Name of the note read and written by the Tag property at scale level 0.
        /// </summary>
        private const string TagTitle = "Tag";

        private string _tag = "";
        /// <summary>
        /// 当前模组库标识
        /// </summary>
        public string Tag
        {
            get
            {
                _scaleIndex[0] = 0;
                // Reads the Tag note of the root level into _tag by reference; that field is then
                // returned.
                GetCommonNote(0, _scaleIndex, TagTitle, ref _tag);
                return _tag;
            }
            set
            {
                _tag = value;
                _scaleIndex[0] = 0;
                // Writes the tag as a note on the root level, with depth 0 and index 0.
                SetCommonNote(0, _scaleIndex, TagTitle, _tag);
            }
        }
        /// <summary>
        /// 结构体转换成字符串时使用的分隔符
        /// </summary>
        public  char Sep = '-';

        /// <summary>
        /// 多线程锁
        /// </summary>
        static object lockObj = new object();
        #endregion //属性

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="szXmlPathName"></param>
        /// <param name="XmlFlag"></param>
        /// <param name="bSuccess"></param>
        public ModuleXml(string szXmlPathName, XmlFile.XmlFileFlag XmlFlag, out bool bSuccess) :
            base(szXmlPathName, XmlFlag, "Config", out bSuccess)
        {
            // Names the element for each scale level: level 0 is the Config root and level 1 the
            // Module entries that _scaleIndex[1] picks.
            this._szScales[0] = "Config";
            this._szScales[1] = "Module";
            for (int i = 0; i < CommonData.ModuleField.Length; i++)
            {
                // Copies the field names. A module read back with fewer fields than this list is
                // rejected in GetModuleItem.
                _ModuleName[i] = CommonData.ModuleField[i];  
            }
        }
        #endregion

        #region 灌模组配置文件接口
        /// <summary>
        /// 获取模组个数
        /// </summary>
        /// <param name="count">返回的模组个数</param>
        public void GetModuleCount(out int count)
        {
            // lockObj is static, so calls on every ModuleXml instance wait on this one lock. C#
            // locks are re-entrant, which lets AddModuleItem and InsertModuleItem call this while
            // already holding it.
            lock (lockObj)
            {
                _scaleIndex[0] = 0;
                // Counts the children of the Config root, that is the stored modules; depth 0
                // means only _scaleIndex[0] is used.
                count = GetXmlScaleChildCount(0, _scaleIndex);
            }
        }
        /// <summary>
        /// 根据指定序号，获取模组相关参数
        /// </summary>
        /// <param name="itemIndex">需要获取参数的指定模组的序号 </param>
        /// <param name="itemInfo">返回的模组参数结构体</param>
        /// <returns>操作结果，true成功，false失败</returns>
        public bool GetModuleItem(int itemIndex, ref LEDModuleObject itemInfo)
        {
            string[] szName, szValue;
            // Only the raw read needs the lock; the parsing below works on the local szValue
            // array.
            lock (lockObj)
            {
                _scaleIndex[0] = 0;
                _scaleIndex[1] = itemIndex;
                int count;
                // Depth 1 reads the Module at _scaleIndex[1]. A missing entry or a failed read
                // returns false without touching itemInfo.
                if (!GetXmlScaleElement(1, _scaleIndex, out count, out szName, out szValue))
                {
                    return false;
                }
                if (count < CommonData.ModuleField.Length) //如果有一项缺失,则此模组信息为非法信息,不添加
                {
                    return false;
                }

            }
            // Enum.Parse and the chip lookup throw rather than return false, so they sit inside
            // this try.
            try
            {
                // Values are taken by position, so index n here must be the field written at
                // _ModuleValue[n] in InsertModuleItem. Fields set before a later parse failure
                // stay set on itemInfo.
                itemInfo.Name = szValue[0];

                int nPixelCols;
                // TryParse rejects non-numeric text such as "64px"; the method then returns false
                // with a trace message instead of throwing.
                if (!int.TryParse(szValue[1], out nPixelCols))
                {
                    Trace.Write("GetModuleItem:PixelCols转换失败！");
                    return false;
                }
                itemInfo.PixelCols = nPixelCols;

                int nPixelRows;
                if (!int.TryParse(szValue[2], out nPixelRows))
                {
                    Trace.Write("GetModuleItem:PixelRows转换失败！");
                    return false;
                }
                itemInfo.PixelRows = nPixelRows;

                // Enum.Parse accepts the member names that ToString wrote. An unknown name throws,
                // and the catch below turns it into false.
                itemInfo.DataDirectType = (ModuleDataDirectionType)Enum.Parse(typeof(ModuleDataDirectionType), szValue[3]);//DataDirectType
                // The chip is stored as text and matched against each known chip's display name
                // with the Chip_ prefix added. The matched entry's ChipCode builds the
                // ModuleChipType.
                itemInfo.DriverChipType = new ModuleChipType(ChipCommon.Model.ArrayChipMarker.Instance.GetChipInfo().FirstOrDefault(x => "Chip_" + x.ChipDisplayName == szValue[4]).ChipCode);//DriverChipType
                itemInfo.DecType = (ModuleDecodeType)Enum.Parse(typeof(ModuleDecodeType), szValue[5]);//DecType
                itemInfo.OEPolarity = (ModuleOEPolarityType)Enum.Parse(typeof(ModuleOEPolarityType), szValue[6]);
                itemInfo.ScanType = (ModuleScanType)Enum.Parse(typeof(ModuleScanType), szValue[7]);
                // Status comes from the last position, 15, matching _ModuleValue[15] in
                // InsertModuleItem.
                itemInfo.Status = (ModuleStatusType)Enum.Parse(typeof(ModuleStatusType), szValue[15]);

                int nTotalPointInTable;
                if (!int.TryParse(szValue[8], out nTotalPointInTable))//计算总点数区域
                {
                    Trace.Write("GetModuleItem:TotalPointInTable转换失败！");
                    return false;
                }
                itemInfo.TotalPointInTable = nTotalPointInTable;


                byte bDataGroup;
                // DataGroup is a byte, so values above 255 or below 0 fail the parse and the
                // module is rejected.
                if (!byte.TryParse(szValue[9], out bDataGroup))//分组数
                {
                    Trace.Write("GetModuleItem:DataGroup转换失败！");
                    return false;
                }
                itemInfo.DataGroup = bDataGroup;


                // The five tables use the dash form. A bad element becomes 0 rather than failing
                // the read: "1-x-3" gives {1,0,3}.
                itemInfo.PointTableData = StringConverByte(szValue[10]);
                itemInfo.DataGroupSequence = StringConverByte(szValue[11]);
                itemInfo.ScanABCDCode = StringConverByte(szValue[12]);
                itemInfo.RGBCode = StringConverByte(szValue[13]);//RGB
                itemInfo.RowsCtrlByDataGroup = StringConverByte(szValue[14]);
            }
            catch (Exception e)
            {

                // Any exception from parsing or the chip lookup is traced and reported as false.
                Trace.Write("GetModuleItem异常：" + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 新增模组
        /// </summary>
        /// <param name="moduleProperty"> 需要新增的模组属性</param>
        /// <returns></returns>
        public bool AddModuleItem(LEDModuleObject moduleProperty)
        {
            lock (lockObj)
            {
                int specified = 0;

                // Passing the current count as the position appends the module. InsertModuleItem
                // re-enters lockObj on the same thread.
                GetModuleCount(out specified);

                if (InsertModuleItem(specified, moduleProperty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据指定序号，插入模组
        /// </summary>
        /// <param name="insertPos">插入模组的位置</param>
        /// <param name="moduleProperty">模组配置信息</param>
        /// <returns>操作结果，true成功，false失败</returns>
        public bool InsertModuleItem(int insertPos, LEDModuleObject moduleProperty)
        {
            lock (lockObj)
            {
                int specified = 0;

                // Reads the count inside the same lock, so the clamp below and the insert see the
                // same list.
                GetModuleCount(out specified);//取得节点个数

                // Positions past the end are clamped so the module is appended: with 5 modules, a
                // request for 9 inserts at 5. Negative positions are passed through unchanged.
                if (insertPos > specified)
                {
                    insertPos = specified;
                }
                _scaleIndex[0] = 0;
                _scaleIndex[1] = insertPos;

                // Fills the values in the fixed field order that GetModuleItem reads back by
                // index.
                _ModuleValue[0] = moduleProperty.Name;
                _ModuleValue[1] = moduleProperty.PixelCols.ToString();
                _ModuleValue[2] = moduleProperty.PixelRows.ToString();
                _ModuleValue[3] = moduleProperty.DataDirectType.ToString();
                // Concatenating with "" turns the chip type into text. GetModuleItem expects that
                // text to equal Chip_ plus a chip's display name.
                _ModuleValue[4] = moduleProperty.DriverChipType + "";
                _ModuleValue[5] = moduleProperty.DecType.ToString();
                _ModuleValue[6] = moduleProperty.OEPolarity.ToString();
                _ModuleValue[7] = moduleProperty.ScanType.ToString();
                _ModuleValue[8] = moduleProperty.TotalPointInTable.ToString();//计算总点数
                _ModuleValue[9] = moduleProperty.DataGroup.ToString();//分组数

                // Byte tables become dash-separated decimals, so {1,2,3} becomes "1-2-3"; null or
                // empty becomes "".
                _ModuleValue[10] = ByteConverToString(moduleProperty.PointTableData);//地址映射表
                _ModuleValue[11] = ByteConverToString(moduleProperty.DataGroupSequence);//组号换行顺序
                _ModuleValue[12] = ByteConverToString(moduleProperty.ScanABCDCode);//ABCD码
                _ModuleValue[13] = ByteConverToString(moduleProperty.RGBCode);//RGB码
                _ModuleValue[14] = ByteConverToString(moduleProperty.RowsCtrlByDataGroup);//分组刷新方式

                _ModuleValue[15] = moduleProperty.Status.ToString();//类型

                // Inserts a Module element at depth 1 with all name/value pairs; the base call's
                // result is returned as is.
                return InsertXmlScaleElement(1, _scaleIndex, CommonData.ModuleField.Length, _ModuleName, _ModuleValue);
            }
        }

        /// <summary>
        /// 根据指定序号，删除模组
        /// </summary>
        /// <param name="itemIndex">删除模组的位置</param>
        /// <returns>操作结果，true成功，false失败</returns>
        public bool RemoveModuleItem(int itemIndex)
        {
            lock (lockObj)
            {
                _scaleIndex[0] = 0;
                _scaleIndex[1] = itemIndex;
                // Removes the Module at itemIndex; the result for an out-of-range index is
                // whatever the base call returns.
                return RemoveXmlScaleElement(1, _scaleIndex);
            }
        }

        /// <summary>
        /// 删除指定模组的模组信息
        /// </summary>
        /// <param name="item">模组信息</param>
        public bool RemoveModuleItem(LEDModuleObject item)
        {
            lock (lockObj)
            {
                // Scratch object that GetModuleItem fills for each stored entry in turn.
                LEDModuleObject temp = new LEDModuleObject();
                int count = 0;

                GetModuleCount(out count);

                for (int i = 0; i < count; i++)
                {
                    GetModuleItem(i, ref temp);

                    // Equality is checked field by field. Byte arrays are compared through
                    // ByteEqual, where null and empty count as equal. Only the first match is
                    // removed.
                    if ((temp.Name == item.Name) &&
                        (temp.DataDirectType == item.DataDirectType) &&
                        (temp.DataGroup == item.DataGroup) &&
                        (temp.DecType == item.DecType) &&
                        (temp.DriverChipType == item.DriverChipType) &&
                        (temp.PixelCols == item.PixelCols) &&
                        (temp.PixelRows == item.PixelRows) &&
                        (temp.OEPolarity == item.OEPolarity) &&
                        (temp.ScanType == item.ScanType) &&
                        (temp.TotalPointInTable == item.TotalPointInTable) &&
                        (ByteEqual(temp.DataGroupSequence, item.DataGroupSequence)) &&
                        (ByteEqual(temp.PointTableData, item.PointTableData)) &&
                        (ByteEqual(temp.RGBCode, item.RGBCode)) &&
                        (ByteEqual(temp.RowsCtrlByDataGroup, item.RowsCtrlByDataGroup)) &&
                        (ByteEqual(temp.ScanABCDCode, item.ScanABCDCode)) )
                    {
                        // Calls the index overload while the lock is already held, which the
                        // re-entrant lock allows.
                        return RemoveModuleItem(i);
                    }
                }
                // No stored module matched, so nothing is removed.
                return false;
            }
        }
        #endregion

        #region 辅助函数

        /// <summary>
        /// 将byte[]转成string，用分割符隔开
        /// </summary>
        /// <param name="byt">需要转换的byte[]</param>
        /// <returns>返回得到的string</returns>
        private string ByteConverToString(byte[] byt)
        {
            // Null and empty both give "", which StringConverByte reads back as an empty array,
            // not null.
            if (byt == null || byt.Length == 0)
            {
                return "";
            }
            else
            {
                string strReturn = byt[0].ToString();
                for (int i = 1; i < byt.Length; i++)
                {
                    // Each later byte is prefixed with Sep, so there is no trailing separator:
                    // {10,0,255} becomes "10-0-255".
                    strReturn += (Sep.ToString() + byt[i].ToString());
                }
                return strReturn;
            }
        }
  
        /// <summary>
        /// 将string转换成byte[]
        /// </summary>
        /// <param name="strByte">需要转换的string</param>
        /// <returns>返回得到的byte[]</returns>
        private byte[] StringConverByte(string strByte)
        {
            // An empty string is handled separately because Split would return one empty element
            // and yield {0}. strByte must not be null.
            string[] strSplit = strByte.Length == 0 ? new string[0] : strByte.Split(Sep);

            byte[] bReturn = new byte[strSplit.Length];
            for (int i = 0; i < strSplit.Length; i++)
            {
                // Parts outside 0 to 255, such as "300" or "", are stored as 0 and traced instead
                // of failing the conversion.
                if (!byte.TryParse(strSplit[i], out bReturn[i]))
                {
                    bReturn[i] = 0;
                    Trace.WriteLine("StringConverByte转换失败！");
                }
            }

            return bReturn;
        }

        /// <summary>
        /// 比较两个byte[]是否相等
        /// </summary>
        /// <param name="newByte">工程数据</param>
        /// <param name="oldByte">本地数据</param>
        /// <returns>返回布尔值</returns>
        private bool ByteEqual(byte[] newByte, byte[] oldByte)
        {
            // Null is treated as an empty array, so null and a zero-length array compare equal.
            newByte = newByte ?? new byte[0];
            oldByte = oldByte ?? new byte[0];
            // Different lengths return false before the element loop runs.
            if (newByte.Length != oldByte.Length)
                return false;
            else
            {
                for (int i = 0; i < newByte.Length; i++)
                {
                    if (newByte[i] != oldByte[i])
                        return false;
                }
                return true;
            }
        }

        #endregion

        #region XML的序列化、反序列化
        /// <summary>
        /// 将ModuleProp对象序列化为Xml文件
        /// </summary>
        /// <param name="fileName">Xml文件路径</param>
        /// <param name="moduleProp">对象Property</param>
        /// <returns>序列化结果</returns>
        public static bool SerialToXml(string fileName, LEDModuleObject moduleProp)
        {
            // GetDirectoryName gives an empty or null result for a bare file name, and then no
            // folder is created.
            string dir = Path.GetDirectoryName(fileName);

            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            try
            {
                // Copies the module into a packer whose WriteXml controls the output layout.
                LEDModulePropertyPacker packer = new LEDModulePropertyPacker(moduleProp);

                // An empty prefix and namespace pair stops XmlSerializer from adding its default
                // xsi and xsd namespace declarations to the root.
                XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add(string.Empty, string.Empty);
                // XmlRoot("Config") on the packer makes Config the root element, and WriteXml
                // nests a single Module element inside it.
                XmlSerializer serial = new XmlSerializer(typeof(LEDModulePropertyPacker));


                // FileMode.Create truncates an existing file; other code may open it for reading
                // while it is written.
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    serial.Serialize(fs, packer, nameSpaces);
                }
            }
            catch (Exception e)
            {
                // Only errors raised inside the try arrive here. A failure while creating the
                // folder above propagates to the caller.
                Debug.WriteLine(e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 反序列化Xml文件为Property对象
        /// </summary>
        /// <param name="fileName">Xml文件路径</param>
        /// <param name="moduleProp">对象Property</param>
        /// <returns>反序列化结果</returns>
        public static bool DeserializeXml(string fileName, ref LEDModuleObject moduleProp)
        {
            // A missing file returns false before any stream is opened.
            if (!File.Exists(fileName))
                return false;

            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    XmlSerializer serial = new XmlSerializer(typeof(LEDModulePropertyPacker));
                    // XmlSerializer builds the packer through its parameterless constructor and
                    // then calls its ReadXml, which walks the whole stream.
                    LEDModulePropertyPacker packer = (LEDModulePropertyPacker)serial.Deserialize(fs);//反序列化进packer对象
                    fs.Close();
                    // CopyTo fills the caller's existing object; moduleProp itself is never
                    // reassigned. The boolean from CopyTo becomes the result.
                    return packer.CopyTo(moduleProp);//复制到moduleProp
                }

            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 反序列化Xml文件为Property对象
        /// </summary>
        /// <param name="buffer">Xml文件byte存储</param>
        /// <param name="moduleProp">对象Property</param>
        /// <returns>反序列化结果</returns>
        public static bool DeserializeXml(byte[] buffer, ref LEDModuleObject moduleProp)
        {
            // Null or empty input returns false without creating a serializer.
            if (buffer == null || buffer.Length == 0)
                return false;

            try
            {

                // Follows the same path as the file overload but reads from memory, for module XML
                // that is already loaded as bytes.
                using (MemoryStream fs = new MemoryStream(buffer))
                {
                    XmlSerializer serial = new XmlSerializer(typeof(LEDModulePropertyPacker));
                    LEDModulePropertyPacker packer = (LEDModulePropertyPacker)serial.Deserialize(fs);//反序列化进packer对象

                    return packer.CopyTo(moduleProp);//复制到moduleProp
                }

            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                return false;
            }
        }

        #endregion //XML序列化
    }//class end

    /// <summary>
    /// 用于将ModuleProp序列化为XML文件
    /// </summary>
    [Serializable, XmlRoot("Config")]
    public class LEDModulePropertyPacker : LEDModuleObject, IXmlSerializable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="moduleProp">待序列化的moduleProp对象</param>
        public LEDModulePropertyPacker(LEDModuleObject moduleProp)
        {
            // Copies the source module's fields into this packer through the source's CopyTo, so
            // WriteXml can emit them.
            moduleProp.CopyTo(this);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LEDModulePropertyPacker()
        { }


        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 将xml结点的数据拷贝到成员变量中
        /// </summary>
        /// <param name="reader">读取Xml的reader</param>
        public void ReadXml(XmlReader reader)
        {
            // Reads until the end of the whole input rather than the end of one element, so the
            // packer expects to be the document root. Each branch must advance the reader, or the
            // loop would not end.
            while (!reader.EOF)
            {
                if (reader.IsStartElement())
                {
                    // The wrapper elements are stepped into, so their children are visited on the
                    // next passes.
                    if (reader.IsStartElement("Config") || reader.IsStartElement("Module"))
                    {
                        reader.Read();
                    }
                    else if (reader.IsStartElement("DataDirectType"))
                    {
                        // ReadElementContentAsString reads the text and moves past the end tag,
                        // leaving the reader on the next node.
                        string szReadInString = reader.ReadElementContentAsString();

                        this.DataDirectType = (ModuleDataDirectionType)Enum.Parse(typeof(ModuleDataDirectionType), szReadInString);
                    }
                    else if (reader.IsStartElement("DataGroup"))
                    {
                        // The value is read as an int and narrowed to a byte without checks; 300
                        // would wrap to 44 in the default unchecked context.
                        this.DataGroup = (byte)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("DataGroupSequence"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();//read 2-2-2-2

                        // Dash-separated bytes such as "2-2-2-2" become {2,2,2,2}.
                        this.DataGroupSequence = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("DecType"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        this.DecType = (ModuleDecodeType)Enum.Parse(typeof(ModuleDecodeType), szReadInString);
                    }
                    else if (reader.IsStartElement("DriverChipType"))
                    {
                        string strSName = reader.ReadElementContentAsString();
                        // A name stored without the prefix gets Chip_ added, so it matches the
                        // lookup form used below.
                        if (!strSName.Contains("Chip_"))
                        {
                            strSName = "Chip_" + strSName;
                        }

                        // Contains and Replace are case sensitive. A lower-case v2.0 is removed,
                        // while the upper-case V2.0 in ICND2260TTL_V2.0 survives for the
                        // comparison below.
                        if (strSName.Contains("v2.0"))
                        {
                            strSName = strSName.Replace("v2.0","");
                        }
                        // These combined or suffixed names map straight to one chip type instead
                        // of going through the display-name lookup.
                        if (strSName.Equals("Chip_SM16509/SM16389SF"))
                        {
                            this.DriverChipType = ModuleChipType.Chip_SM16389SF;
                        }
                        else if (strSName.Equals("Chip_HX8863/8865"))
                        {
                            this.DriverChipType = ModuleChipType.Chip_HX8865;
                        }
                        else if (strSName.Equals("Chip_ICND2260TTL_V2.0"))
                        {
                            this.DriverChipType = ModuleChipType.Chip_ICND2260;
                        }
                        else if (strSName.Equals("Chip_ICND2055"))
                        {
                            this.DriverChipType = ModuleChipType.Chip_ICND2055;
                        }
                        else
                        {
                            // Other names are matched against each known chip's display name with
                            // the Chip_ prefix added.
                            List<ChipCommon.Model.ChipConfig> lstInfo = ChipCommon.Model.ArrayChipMarker.Instance.GetChipInfo();
                            this.DriverChipType = new ModuleChipType((lstInfo.FirstOrDefault(x => "Chip_" + x.ChipDisplayName == strSName)).ChipCode);
                        }
                    }

                    else if (reader.IsStartElement("DriverChipTypeExtend"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        this.DriverChipTypeExtend = Convert.ToByte(szReadInString);
                    }
                    else if (reader.IsStartElement("DecodeTypePro"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        this.DecodeTypePro = Convert.ToByte(szReadInString);
                    }
                    else if (reader.IsStartElement("DriverTypePro"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        // This step needs DriverChipType to be read first. WriteXml writes
                        // DriverChipType before DriverTypePro, so files it produces keep that
                        // order.
                        this.DriverTypePro = Convert.ToByte(szReadInString);

                        //兼容处理使旧的驱动环境下 
                        if ((this.DriverChipType == ModuleChipType.Chip_ICND2165) && (this.DriverTypePro == 2))
                        {
                            this.DriverChipType = ModuleChipType.Chip_ICND1069;
                            this.DriverTypePro = 0;
                        }
                        // Second rewrite of the same kind: this chip type combined with this
                        // DriverTypePro value becomes another chip type, and DriverTypePro is
                        // reset to 0.
                        if ((this.DriverChipType == ModuleChipType.Chip_CFD555B) && (this.DriverTypePro == 1))
                        {
                            this.DriverChipType = ModuleChipType.Chip_CFD535A;
                            this.DriverTypePro = 0;
                        }
                    }
                    else if (reader.IsStartElement("LineBias"))
                    {
                        this.LineBias = reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("PixelCols"))
                    {
                        this.PixelCols = reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("PixelRows"))
                    {
                        this.PixelRows = reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("Name"))
                    {
                        // The name is taken as raw text, with no trimming.
                        this.Name = reader.ReadElementContentAsString();
                    }
                    else if (reader.IsStartElement("OEPolarity"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        this.OEPolarity = (ModuleOEPolarityType)Enum.Parse(typeof(ModuleOEPolarityType), szReadInString);
                    }
                    else if (reader.IsStartElement("PointTableData"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.PointTableData = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("RGBCode"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.RGBCode = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("RowsCtrlByDataGroup"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.RowsCtrlByDataGroup = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("ScanABCDCode"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.ScanABCDCode = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("NewScanABCDCode"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.NewScanABCDCode = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("ScanType"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.ScanType = (ModuleScanType)Enum.Parse(typeof(ModuleScanType), szReadInString);
                    }
                    else if (reader.IsStartElement("ScreenDriveType"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        // The element is named ScreenDriveType in the file but fills
                        // ScreenDriverType; WriteXml uses the same element name.
                        this.ScreenDriverType = (ModuleScreenDriverType)Enum.Parse(typeof(ModuleScreenDriverType), szReadInString);
                    }
                    else if (reader.IsStartElement("SerialColorNum"))
                    {
                        this.SerialColorNum = (byte)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("SerialDotsNumPerColor"))
                    {
                        this.SerialDotsNumPerColor = (byte)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("SerialRGBCode"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.SerialRGBCode = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("ChipMinLawRepeatNumber"))
                    {
                        this.ChipMinLawRepeatNumber = reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("ChannelEnableData"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.ChannelEnableData = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("ChannelData"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.ChannelData = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("ChipNumber"))
                    {
                        this.ChipNumber = (byte)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("StartPositionOfDataGroup"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        this.StartPositionOfDataGroup = SerialDataConver.StringConverByte(szReadInString);
                    }
                    else if (reader.IsStartElement("TotalPointInTable"))
                    {
                        this.TotalPointInTable = reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("Version") || reader.IsStartElement("ModuleVersion"))
                    {
                        // Both Version and ModuleVersion are accepted; WriteXml writes
                        // ModuleVersion.
                        this.Version = reader.ReadElementContentAsString();
                    }
                    else if (reader.IsStartElement("IsIrRegular") || reader.IsStartElement("IsIrregular"))
                    {
                        // Both spellings, IsIrRegular and IsIrregular, are accepted; WriteXml
                        // writes IsIrregular.
                        this.IsIrRegular = (Byte)reader.ReadElementContentAsInt();
                    }
                    else if (reader.IsStartElement("Status"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();

                        this.Status = (ModuleStatusType)Enum.Parse(typeof(ModuleStatusType), szReadInString);
                    }
                    else if (reader.IsStartElement("DataGroupDriverChipNumPairArray"))
                    {
                        string szReadInString = reader.ReadElementContentAsString();
                        // An empty element gives null, not an empty array. WriteXml writes a null
                        // array as an empty element, so the pair survives a round trip.
                        if (szReadInString == "")
                        {
                            this.DataGroupDriverChipNumPairArray = null;
                        }
                        else
                        {
                            int[] tempInt = SerialDataConver.StringConverInt(szReadInString);

                            // Numbers are taken in pairs of group then chip count: "1-2-3-4" gives
                            // (1,2) and (3,4). An odd trailing number is dropped by the integer
                            // division.
                            this.DataGroupDriverChipNumPairArray = new DataGroupDriverChipNumPair[tempInt.Length / 2];

                            for (int i = 0; i < tempInt.Length / 2; i++)
                            {
                                DataGroupDriverChipNumPair pair = new DataGroupDriverChipNumPair();

                                pair.DataGroup = (tempInt[i * 2]);
                                pair.DriverChipNum = (tempInt[i * 2 + 1]);

                                this.DataGroupDriverChipNumPairArray[i] = pair;
                            }
                        }

                    }
                    else if (reader.IsStartElement("PointTablePos"))
                    {
                        List<IrregularModulePointInfo> lstPointPos = new List<IrregularModulePointInfo>();
                        // Enters the list element; each Pos child is then read whole.
                        reader.ReadStartElement("PointTablePos");
                        // Loops while the current node is a Pos element. XNode.ReadFrom consumes
                        // one whole element and leaves the reader on the node after it.
                        while (reader.Name == "Pos")
                        {
                            XElement item = (XElement)XNode.ReadFrom(reader);
                            string szScan = GetElementValue(item, "Scan");
                            string szIndex = GetElementValue(item, "PositionIndex");
                            string szDG = GetElementValue(item, "DG");
                            string szPoint = GetElementValue(item, "Point");

                            IrregularModulePointInfo pointPos = new IrregularModulePointInfo();
                            pointPos.ScanNo = Convert.ToInt32(szScan);
                            pointPos.Position = Convert.ToInt32(szIndex);
                            pointPos.DataGroup = Convert.ToInt32(szDG);
                            // Point holds "x,y". If it does not split into exactly two parts, X
                            // and Y keep their defaults.
                            string[] points = szPoint.Split(',');
                            if (points.Length == 2)
                            {
                                pointPos.X = Convert.ToInt32(points[0]);
                                pointPos.Y = Convert.ToInt32(points[1]);
                            }
                            lstPointPos.Add(pointPos);
                        }
                        this.IrregularPointInfoArray = new IrregularModulePointInfo[lstPointPos.Count];
                        for (int i = 0; i < this.IrregularPointInfoArray.Length; i++)
                        {
                            // Stores clones of the parsed entries in a fresh array.
                            this.IrregularPointInfoArray[i] = lstPointPos[i].Clone();
                        }
                        // Leaves the PointTablePos element.
                        reader.ReadEndElement();
                    }
                    else
                    {
                        // Unknown elements are skipped by reading their text and end tag, so files
                        // with extra simple fields still load.
                        reader.ReadString();
                        reader.ReadEndElement();
                    }
                }
                else
                {
                    // Whitespace, end tags and other non-start nodes are simply stepped past.
                    reader.Read();
                }
            }
        }

        /// <summary>
        /// 将成员变量的值拷贝到待序列化的XmlWriter中
        /// </summary>
        /// <param name="writer">XmlWriter实例</param>
        public void WriteXml(XmlWriter writer)
        {
            // XmlSerializer writes the Config root from XmlRoot; this method writes the single
            // Module child that ReadXml steps into.
            writer.WriteStartElement("Module");

            writer.WriteElementString("Name", this.Name);
            writer.WriteElementString("PixelCols", this.PixelCols.ToString());
            writer.WriteElementString("PixelRows", this.PixelRows.ToString());
            writer.WriteElementString("DataDirectType", this.DataDirectType.ToString());
            // The chip type is written as its text form; ReadXml adds Chip_ if it is missing and
            // maps the name back.
            writer.WriteElementString("DriverChipType", this.DriverChipType + "");
            writer.WriteElementString("DriverChipTypeExtend", this.DriverChipTypeExtend.ToString());
            // DriverTypePro must come after DriverChipType, because ReadXml's rewrite on reading
            // DriverTypePro needs the chip type already set.
            writer.WriteElementString("DriverTypePro", this.DriverTypePro.ToString());
            writer.WriteElementString("DecType", this.DecType.ToString());
            writer.WriteElementString("DecodeTypePro", this.DecodeTypePro.ToString());
            writer.WriteElementString("OEPolarity", this.OEPolarity.ToString());

            writer.WriteElementString("ScanType", this.ScanType.ToString());
            writer.WriteElementString("TotalPointInTable", this.TotalPointInTable.ToString());
            writer.WriteElementString("DataGroup", this.DataGroup.ToString());
            writer.WriteElementString("Status", this.Status.ToString());

            string szReadInString;
            // Byte tables go out dash-separated, and a null or empty table as an empty element.
            // Reading one back yields an empty array.
            szReadInString = SerialDataConver.ByteConverToString(this.PointTableData);
            writer.WriteElementString("PointTableData", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.DataGroupSequence);
            writer.WriteElementString("DataGroupSequence", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.ScanABCDCode);
            writer.WriteElementString("ScanABCDCode", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.NewScanABCDCode);
            writer.WriteElementString("NewScanABCDCode", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.RGBCode);
            writer.WriteElementString("RGBCode", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.RowsCtrlByDataGroup);
            writer.WriteElementString("RowsCtrlByDataGroup", szReadInString);

            writer.WriteElementString("LineBias", this.LineBias.ToString());

            writer.WriteElementString("ScreenDriveType", this.ScreenDriverType.ToString());
            writer.WriteElementString("SerialColorNum", this.SerialColorNum.ToString());
            writer.WriteElementString("SerialDotsNumPerColor", this.SerialDotsNumPerColor.ToString());
            szReadInString = SerialDataConver.ByteConverToString(this.SerialRGBCode);
            writer.WriteElementString("SerialRGBCode", szReadInString);


            writer.WriteElementString("ChipMinLawRepeatNumber", this.ChipMinLawRepeatNumber.ToString());

            szReadInString = SerialDataConver.ByteConverToString(this.ChannelEnableData);
            writer.WriteElementString("ChannelEnableData", szReadInString);
            szReadInString = SerialDataConver.ByteConverToString(this.ChannelData);
            writer.WriteElementString("ChannelData", szReadInString);

            writer.WriteElementString("ChipNumber", this.ChipNumber.ToString());
            szReadInString = SerialDataConver.ByteConverToString(this.StartPositionOfDataGroup);
            writer.WriteElementString("StartPositionOfDataGroup", szReadInString);


            // Version is written under the name ModuleVersion, one of the two names ReadXml
            // accepts.
            writer.WriteElementString("ModuleVersion", this.Version);
            writer.WriteElementString("IsIrregular", this.IsIrRegular.ToString());

            string strDGInt = "";
            if(DataGroupDriverChipNumPairArray != null)
            {
                for (int i = 0; i < DataGroupDriverChipNumPairArray.Length;i++ )
                {
                    // Each pair adds "group-count-", so (1,2),(3,4) builds "1-2-3-4-".
                    strDGInt += string.Format("{0}-{1}-", DataGroupDriverChipNumPairArray[i].DataGroup, DataGroupDriverChipNumPairArray[i].DriverChipNum);
                }
                if (DataGroupDriverChipNumPairArray.Length != 0)
                {
                    // Drops the final dash, giving "1-2-3-4"; the length check keeps an empty
                    // string from being cut.
                    strDGInt = strDGInt.Substring(0, strDGInt.Length - 1);
                }
                
            }
           
            // Written even when the array is null, as an empty element that ReadXml turns back
            // into null.
            writer.WriteElementString("DataGroupDriverChipNumPairArray", strDGInt);

            // Always written, possibly empty. Each Pos carries Scan, PositionIndex, DG, and Point
            // as "x,y".
            writer.WriteStartElement("PointTablePos");
            if (IrregularPointInfoArray != null)
            {
                foreach (var item in IrregularPointInfoArray)
                {
                    writer.WriteStartElement("Pos");
                    writer.WriteElementString("Scan", item.ScanNo.ToString());
                    writer.WriteElementString("PositionIndex", item.Position.ToString());
                    writer.WriteElementString("DG", item.DataGroup.ToString());
                    writer.WriteElementString("Point", string.Format("{0},{1}", item.X, item.Y));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // Closes the Module element.
            writer.WriteEndElement();
        }

        #endregion //IXmlSerializable Members

        /// <summary>
        /// Returns the text of the named child of item, or "" when the name is empty or no such
        /// child exists; item must not be null.
        /// </summary>
        public static string GetElementValue(XElement item, string nodeName)
        {
            if (string.IsNullOrEmpty(nodeName))
                return "";
            return item.Element(nodeName) == null ? "" : item.Element(nodeName).Value;
        }
    }//class end

    /// <summary>
    /// Static helpers used by the packer for dash-separated arrays and for packing four 2-bit RGB
    /// slots into one byte.
    /// </summary>
    public class SerialDataConver
    {
        /// <summary>
        /// 分隔符
        /// </summary>
        public static char Sep = '-';
        public static char SepConnect = '*';
        /// <summary>
        /// 将byte[]转成string，用分割符隔开
        /// </summary>
        /// <param name="byt">需要转换的byte[]</param>
        /// <returns>返回得到的string</returns>
        public static string ByteConverToString(byte[] byt)
        {
            if (byt == null || byt.Length == 0)
            {
                return "";
            }
            else
            {
                // Same encoding as ModuleXml's private copy, but using the static Sep, so changing
                // one separator does not change the other.
                string strReturn = byt[0].ToString();
                for (int i = 1; i < byt.Length; i++)
                {
                    strReturn += (Sep.ToString() + byt[i].ToString());
                }
                return strReturn;
            }
        }

        /// <summary>
        /// 将string转换成byte[]
        /// </summary>
        /// <param name="strByte">需要转换的string</param>
        /// <returns>返回得到的byte[]</returns>
        public static byte[] StringConverByte(string strByte)
        {
            // Empty input gives an empty array. Invalid or out-of-range parts become 0 without
            // tracing.
            string[] strSplit = strByte.Length == 0 ? new string[0] : strByte.Split(Sep);

            byte[] bReturn = new byte[strSplit.Length];
            for (int i = 0; i < strSplit.Length; i++)
            {
                if (!byte.TryParse(strSplit[i], out bReturn[i]))
                {
                    bReturn[i] = 0;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// 将int[]转成string，用分割符隔开
        /// </summary>
        /// <param name="Int">需要转换的Int[]</param>
        /// <returns>返回得到的string</returns>
        public static string IntConverToString(int[] Int)
        {
            if (Int == null || Int.Length == 0)
            {
                return "";
            }
            else
            {
                string strReturn = Int[0].ToString();
                for (int i = 1; i < Int.Length; i++)
                {
                    strReturn += (Sep.ToString() + Int[i].ToString());
                }
                return strReturn;
            }
        }
        /// <summary>
        /// 将string转换成int[]
        /// </summary>
        /// <param name="strInt">需要转换的string</param>
        /// <returns>返回得到的int[]</returns>
        public static int[] StringConverInt(string strInt)
        {
            // Same rules as StringConverByte, for int values: "5--7" gives {5,0,7} because the
            // empty middle part fails to parse.
            string[] strSplit = strInt.Length == 0 ? new string[0] : strInt.Split(Sep);

            int[] iReturn = new int[strSplit.Length];
            for (int i = 0; i < strSplit.Length; i++)
            {
                if (!int.TryParse(strSplit[i], out iReturn[i]))
                {
                    iReturn[i] = 0;
                }
            }

            return iReturn;
        }
        /// <summary>
        /// 将RGBCode换算成字节数组
        /// </summary>
        /// <param name="RGBCodeData">0 ~ 0xE4</param>
        /// <returns></returns>
        public static byte[] RGBCodeValueToBytes(byte RGBCodeData)
        {
            // An input of 0 is replaced by 228 (0xE4), which unpacks to {0,1,2,3}.
            if (RGBCodeData == 0)
            {
                RGBCodeData = 228;
            }
            byte[] bRGB = { 0, 1, 2, 3 };
            for (int i = 0; i < 4; i++)
            {
                // Takes two bits per slot, starting from the low end. 228 is binary 11 10 01 00,
                // so slots 0 to 3 get 0, 1, 2, 3; 27, or 00 01 10 11, gives {3,2,1,0}.
                bRGB[i] = (byte)((RGBCodeData >> (2 * i)) & 0x03);
            }
            return bRGB;
        }

        /// <summary>
        /// 将字节数组换成RGBCode
        /// </summary>
        /// <param name="RGBCodeBytes"></param>
        /// <returns></returns>
        public static byte RGBCodeBytesToValue(byte[] RGBCodeBytes)
        {
            // Null, or fewer than four entries, falls back to {0,1,2,3}.
            if (RGBCodeBytes == null || RGBCodeBytes.Length < 4)
            {
                RGBCodeBytes = new byte[] { 0, 1, 2, 3 };
            }
            // Three leading zeros are also treated as unset and replaced with the default.
            if (RGBCodeBytes[0] == 0 && RGBCodeBytes[1] == 0 && RGBCodeBytes[2] == 0)
            {
                RGBCodeBytes = new byte[] { 0, 1, 2, 3 };
            }
            // Packs slot i into bits 2i and 2i+1, so {0,1,2,3} gives 0|4|32|192 = 228, the inverse
            // of RGBCodeValueToBytes. A slot value above 3 spills into the next slot's bits.
            return (byte)(RGBCodeBytes[0] | (RGBCodeBytes[1] << 2) | (RGBCodeBytes[2] << 4) | (RGBCodeBytes[3] << 6));
        }

    }
}
