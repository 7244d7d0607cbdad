/*
 * Page-number text element. It adds a dynamic alignment setting, the page where numbering starts
 * and the first number used, and copies all three when cloned.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 見開きページ番号要素
    /// </summary>
    public class XmlPageNumberBlock : XmlTextBlock
    {
        /// <summary>
        /// 動的位置調整要素
        /// </summary>
        [XmlAttribute("DynamicAlign")]
        public DynAlignType DynamicAlign { get; set; }

        /// <summary>
        /// ページ番号付与開始ページ（スタートの要素で定義された製本後の見開き情報）
        /// </summary>
        [XmlAttribute("StartPage")]
        public UInt16 StartPage { get; set; }

        /// <summary>
        /// ページ番号付与開始ページ番号
        /// </summary>
        [XmlAttribute("StartPageNumber")]
        public UInt16 StartPageNumber { get; set; }

        /// <summary>
        /// 各グラフィック要素のメンバを複製して複製を返す
        /// </summary>
        /// <param name="obj">複製先の候補</param>
        /// <returns>メンバを複製した要素</returns>
        protected override object OnClone(object obj)
        {
            // This assumes obj is an XmlPageNumberBlock. The three attributes are copied before
            // base.OnClone fills in the text-block members.
            XmlPageNumberBlock left = obj as XmlPageNumberBlock;
            left.DynamicAlign = this.DynamicAlign;
            left.StartPage = this.StartPage;
            left.StartPageNumber = this.StartPageNumber;
            return base.OnClone(left);
        }
    }
}
