/*
 * Reads and edits an XML file as a tree of levels. Level 0 is the root, and level L is found by
 * taking the scaleIndex[L]-th child named _szScales[L] under the level L-1 element. The
 * constructor either creates a document containing only the root and saves it, or loads an
 * existing file and accepts it only if the root name matches. Every edit finds its target through
 * GetScaleElement and ends with Save, which rewrites the whole file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Nova.Xml
{
    /// <summary>
    /// 按层级访问的XML文件：第L层元素名为_szScales[L]，第0层为根元素，
    /// 第L层为第L-1层元素下第scaleIndex[L]个同名子元素；每次修改都保存文件
    /// </summary>
    public class XmlFile
    {
        #region 字段

        /// <summary>
        /// 打开方式
        /// </summary>
        public enum XmlFileFlag
        {
            /// <summary>
            /// 打开已有文件
            /// </summary>
            Open,

            /// <summary>
            /// 新建文件，已有文件被替换
            /// </summary>
            Create
        }

        /// <summary>
        /// 各层元素名
        /// </summary>
        protected string[] _szScales = new string[8];

        private readonly string _szXmlPathName;
        /// <summary>
        /// Stays null when opening fails, and every lookup then finds nothing.
        /// </summary>
        private XDocument _xmlDoc;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="szXmlPathName">文件路径</param>
        /// <param name="XmlFlag">打开方式</param>
        /// <param name="rootName">根元素名</param>
        /// <param name="bSuccess">文件不存在、根元素不符或保存失败时为false</param>
        public XmlFile(string szXmlPathName, XmlFileFlag XmlFlag, string rootName, out bool bSuccess)
        {
            _szXmlPathName = szXmlPathName;
            // Only the root name is set here; the names for levels 1 to 7 live in the protected
            // _szScales, which derived types can fill.
            _szScales[0] = rootName;
            if (XmlFlag == XmlFileFlag.Create)
            {
                // Create replaces any existing file at the path as soon as it is saved.
                _xmlDoc = new XDocument(new XElement(rootName));
                bSuccess = Save();
                return;
            }
            bSuccess = false;
            // After a failed open _xmlDoc is null, so lookups return null: reads give 0 or false,
            // and edits return false before reaching Save.
            if (!File.Exists(szXmlPathName))
            {
                return;
            }
            try
            {
                _xmlDoc = XDocument.Load(szXmlPathName);
            }
            catch (XmlException)
            {
                return;
            }
            // The XName is compared with the plain string, so a root element inside a namespace
            // does not match.
            bSuccess = _xmlDoc.Root.Name == rootName;
            if (!bSuccess)
            {
                _xmlDoc = null;
            }
        }

        #endregion

        #region 层级访问

        /// <summary>
        /// 获取指定元素下第level+1层元素的个数，元素不存在时为0
        /// </summary>
        public int GetXmlScaleChildCount(int level, int[] scaleIndex)
        {
            XElement element = GetScaleElement(level, scaleIndex);
            // Counts only the children named for level+1, and level+1 must stay below the 8 names.
            // Example: level 0 counts the root's level-1 elements.
            return element == null ? 0 : element.Elements(_szScales[level + 1]).Count();
        }

        /// <summary>
        /// 获取指定元素的全部子元素：个数、名称及内容
        /// </summary>
        public bool GetXmlScaleElement(int level, int[] scaleIndex, out int count, out string[] szName, out string[] szValue)
        {
            XElement element = GetScaleElement(level, scaleIndex);
            // Unlike the count above, this takes every child, whatever its name; a missing element
            // gives empty arrays and false.
            XElement[] children = element == null ? new XElement[0] : element.Elements().ToArray();
            count = children.Length;
            szName = children.Select(child => child.Name.LocalName).ToArray();
            szValue = children.Select(child => child.Value).ToArray();
            return element != null;
        }

        /// <summary>
        /// 新建第level层元素，含count个子元素，放在同名兄弟元素中第scaleIndex[level]个位置
        /// </summary>
        public bool InsertXmlScaleElement(int level, int[] scaleIndex, int count, string[] szName, string[] szValue)
        {
            XElement parent = GetScaleElement(level - 1, scaleIndex);
            if (parent == null)
            {
                return false;
            }
            XElement[] siblings = parent.Elements(_szScales[level]).ToArray();
            int position = scaleIndex[level];
            // position may equal the sibling count, which appends. Example: with two siblings, 0
            // inserts before the first, and 2 adds the element after all of the parent's children.
            if (position < 0 || position > siblings.Length)
            {
                return false;
            }
            XElement element = new XElement(_szScales[level]);
            for (int i = 0; i < count; i++)
            {
                // szName and szValue need at least count entries.
                element.Add(new XElement(szName[i], szValue[i]));
            }
            if (position < siblings.Length)
            {
                siblings[position].AddBeforeSelf(element);
            }
            else
            {
                parent.Add(element);
            }
            // The document has already changed in memory, even if saving fails.
            return Save();
        }

        /// <summary>
        /// 删除指定元素
        /// </summary>
        public bool RemoveXmlScaleElement(int level, int[] scaleIndex)
        {
            XElement element = GetScaleElement(level, scaleIndex);
            if (element == null)
            {
                return false;
            }
            // Later siblings move down one index, so stored index paths beyond this one shift.
            element.Remove();
            return Save();
        }

        /// <summary>
        /// 读取指定元素的属性title
        /// </summary>
        public bool GetCommonNote(int level, int[] scaleIndex, string title, ref string value)
        {
            // A missing element or attribute returns false and leaves value as it was.
            XAttribute attribute = GetScaleElement(level, scaleIndex)?.Attribute(title);
            if (attribute == null)
            {
                return false;
            }
            value = attribute.Value;
            return true;
        }

        /// <summary>
        /// 设置指定元素的属性title
        /// </summary>
        public bool SetCommonNote(int level, int[] scaleIndex, string title, string value)
        {
            XElement element = GetScaleElement(level, scaleIndex);
            if (element == null)
            {
                return false;
            }
            // SetAttributeValue removes the attribute when value is null.
            element.SetAttributeValue(title, value);
            return Save();
        }

        #endregion

        #region 辅助函数

        /// <summary>
        /// 按层级查找元素，不存在时返回null
        /// </summary>
        private XElement GetScaleElement(int level, int[] scaleIndex)
        {
            XElement element = _xmlDoc?.Root;
            for (int i = 1; i <= level && element != null; i++)
            {
                // scaleIndex needs more than level entries, and scaleIndex[0] is never read.
                // ElementAtOrDefault gives null for an out-of-range index, which ends the loop.
                // Example: level 2 with {0,1,3} takes the root's second level-1 child, then that
                // child's fourth level-2 child.
                element = element.Elements(_szScales[i]).ElementAtOrDefault(scaleIndex[i]);
            }
            return element;
        }

        /// <summary>
        /// 保存文件，失败返回false
        /// </summary>
        private bool Save()
        {
            try
            {
                _xmlDoc.Save(_szXmlPathName);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        #endregion
    }
}
