/*
 * Defines the root object that XmlSerializer maps to and from the document part's XML. It has two
 * attributes on the root element plus four child elements, one per property group. A new instance
 * already holds all four groups, so it writes every element.
 */
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

using System.Windows;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// Documentの情報パート
    /// </summary>
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2011/04/document"
        ,ElementName = "Document")]
    public class XmlDocument : ICruRetXmlRoot
    {
        /// <summary>
        /// このデータ構造を使うことができるソフトウェアのタイプを示します。
        /// </summary>
        [XmlAttribute("TargetApp")]
        public AppType TargetApp { get; set; }

        /// <summary>
        /// RP仕様のバージョンを示します。
        /// </summary>
        [XmlAttribute("FileSpecVer")]
        public string FileSpecVer
        {
            // The MarshalAs attributes pass the string to and from COM callers as a wide-character
            // string. They do not change XML serialization.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }

        /// <summary>
        /// Documentの詳細情報
        /// </summary>
        [XmlElement("CoreProperties")]
        public XmlCoreProperties CoreProperties { get; set; }

        /// <summary>
        /// RP本体用の情報
        /// </summary>
        [XmlElement("DocProperties")]
        public XmlDocProperties DocProperties { get; set; }

        /// <summary>
        /// 小冊子スタイル印刷用の情報
        /// </summary>
        [XmlElement("BookletProperties")]
        public XmlBookletProperties BookletProperties { get; set; }

        /// <summary>
        /// 封筒印刷用の情報
        /// </summary>
        [XmlElement("EnvelopeProperties")]
        public XmlEnvelopeProperties EnvelopeProperties { get; set; }

        /// <summary>
        /// XmlDocumentのデフォルトコンストラクタ
        /// </summary>
        public XmlDocument() : base()
        {
            // XMLインスタンス生成
            this.CoreProperties = new XmlCoreProperties();
            // With these defaults a new instance has no null property group, which the property
            // getters in ImpIDocument check for.
            this.DocProperties = new XmlDocProperties();
            this.BookletProperties = new XmlBookletProperties();
            this.EnvelopeProperties = new XmlEnvelopeProperties();
        }
    }
}
