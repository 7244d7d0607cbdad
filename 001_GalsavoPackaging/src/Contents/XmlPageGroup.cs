/*
 * Holds the page list of a contents document. The XML serializer fills one list from both Page and
 * TitlePage elements, in document order. Pages can then be looked up by id or by position.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// ページ要素のリストを保持するクラス
    /// 少なくとも１つのページ要素が格納される
    /// </summary>
    public class XmlPageGroup
    {
        /// <summary>
        /// XPath(Page)：ページレイアウ
        /// </summary>
        [XmlElement("Page", typeof(XmlPage))]
        [XmlElement("TitlePage", typeof(XmlTitlePage))]
        public List<XmlPageBase> Pages { get; set; }

        /// <summary>
        /// Idで指定したページ
        /// </summary>
        /// <param name="id">ページのId</param>
        /// <returns>Idをもつページ</returns>
        public XmlPageBase this[UInt32 id]
        {
            get
            {
                // Find returns the first page with a matching Id, or null if none matches. If two
                // pages share an id, only the first can be reached here.
                return Pages.Find(page => (page.Id == id));
            }
        }

        /// <summary>
        /// Indexで指定したページ
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Indexの位置にあるページ</returns>
        public XmlPageBase this[int index]
        {
            get
            {
                // An int argument selects this indexer, so a literal id must be cast to UInt32 to
                // reach the id lookup. An index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return Pages[index];
            }
        }

        /// <summary>
        /// XmlPageGroupクラスのコンストラクタ
        /// </summary>
        public XmlPageGroup()
        {
            // The list starts empty, so both indexers work on a newly constructed group.
            Pages = new List<XmlPageBase>();
        }
    }
}
