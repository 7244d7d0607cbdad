/*
 * Serial-number text element. It adds only the start number, which is copied when cloned.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 連番要素
    /// </summary>
    public class XmlSerialNumberBlock : XmlTextBlock
    {
        /// <summary>
        /// 開始番号
        /// </summary>
        [XmlAttribute("StartNumber")]
        public UInt16 StartNumber { get; set; }

        /// <summary>
        /// 各グラフィック要素のメンバを複製して複製を返す
        /// </summary>
        /// <param name="obj">複製先の候補</param>
        /// <returns>メンバを複製した要素</returns>
        protected override object OnClone(object obj)
        {
            // This assumes obj is an XmlSerialNumberBlock. After StartNumber is copied, the
            // text-block members are copied by base.OnClone.
            XmlSerialNumberBlock left = obj as XmlSerialNumberBlock;
            left.StartNumber = this.StartNumber;
            return base.OnClone(left);
        }
    }
}
