/*
 * Defines the serialized shapes for booklet, document and envelope properties. The constructors
 * fill in defaults, so a new object, or one deserialized without those attributes, starts with
 * left binding, zero spine, A4 paper for cover and contents, automatic trays and duplex printing.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// ブックレットプロパティを表す
    /// </summary>
    public class XmlBookletProperties
    {
        /// <summary>
        /// ブックレットにおける背幅
        /// </summary>
        [XmlAttribute("SpineLength")]
        public double SpineLength { get; set; }

        /// <summary>
        /// 綴じ位置
        /// </summary>
        [XmlAttribute("BindingPosition")]
        public BindingType BindingPosition { get; set; }

        /// <summary>
        /// ドキュメントマージン
        /// </summary>
        [XmlElement("Margin")]
        public Margin Margin { get; set; }

        public XmlBookletProperties()
        {
            // Margin is not set here, so a new booklet object keeps the default value of the
            // Margin type.
            BindingPosition = BindingType.Left;
            SpineLength = 0;
        }
    }

    /// <summary>ドキュメントプロパティを表す</summary>
    public class XmlDocProperties
    {
        /// <summary>表紙用紙サイズ</summary>
        [XmlElement("CoverSize")]
        public PaperSize CoverSize { get; set; }

        /// <summary>本文用紙サイズ</summary>
        [XmlElement("ContentsSize")]
        public PaperSize ContentsSize { get; set; }

        /// <summary>
        /// 表紙が指定されていないときの用紙をセットする給紙段
        /// </summary>
        [XmlAttribute("DefaultCoverTray")]
        public InputTrayType DefaultCoverTray { get; set; }

        /// <summary>
        /// 本文が指定されていないときの用紙をセットする給紙段
        /// </summary>
        [XmlAttribute("DefaultContentsTray")]
        public InputTrayType DefaultContentsTray { get; set; }

        /// <summary>
        /// 両面・片面を指定するフラグ
        /// defaultは両面
        /// </summary>
        [XmlAttribute("IsDuplex")]
        public bool IsDuplex { get; set; }

        public XmlDocProperties()
        {
            // PaperSize is a struct, so each property gets its own copy of the A4 value, and
            // changing one size never alters the other.
            CoverSize = PaperSize.Default;
            ContentsSize = PaperSize.Default;
            DefaultContentsTray = InputTrayType.Auto;
            DefaultCoverTray = InputTrayType.Auto;
            IsDuplex = true;
        }
    }

    /// <summary>
    /// EVを表す。
    /// </summary>
    public class XmlEnvelopeProperties
    {
    }

}
