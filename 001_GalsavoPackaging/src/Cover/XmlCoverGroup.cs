/*
 * Models the root CoverGroup element of the cover XML for XmlSerializer. It holds a list of
 * drawing items in VariableForm and two cover entries, front and back. Each XmlArrayItem attribute
 * maps a child element name to a drawing class. On reading, the tag name selects the concrete
 * class; on writing, the runtime type selects the tag. A drawing class that is not listed here
 * cannot be serialized inside VariableForm.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Cover
{
    /// <summary>
    /// 表紙情報XMLのルート要素CoverGroupに対応するクラス
    /// </summary>
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2011/04/covergroup", ElementName = "CoverGroup")]
    public class XmlCoverGroup : ICruRetXmlRoot
    {
        #region //-- プロパティ --
        /// <summary>
        /// XPath(CoverGroup/VariableForm)：描画情報
        /// </summary>
        [XmlArrayItem("Line", typeof(XmlLine))]
        [XmlArrayItem("TextBlock", typeof(XmlTextBlock))]
        [XmlArrayItem("PageNumberBlock", typeof(XmlPageNumberBlock))]
        [XmlArrayItem("ImageBlock", typeof(XmlImageBlock))]
        [XmlArrayItem("DateBlock", typeof(XmlDateBlock))]
        [XmlArrayItem("SerialNumberBlock", typeof(XmlSerialNumberBlock))]
        [XmlArrayItem("Rectangle", typeof(XmlRectangle))]
        [XmlArrayItem("WaterMarkBlock", typeof(XmlWaterMarkBlock))]
        [XmlArrayItem("Ellipse", typeof(XmlEllipse))]
        public XmlGraphicsHost VariableForm { get; set; }

        /// <summary>
        /// XPath(CoverGroup/FrontCover)：製本後表紙情報
        /// </summary>
        [XmlElement("FrontCover")]
        public XmlCover FrontCover { get; set; }

        /// <summary>
        /// XPath(CoverGroup/BackCover)：製本後裏表紙情報
        /// </summary>
        [XmlElement("BackCover")]
        public XmlCover BackCover { get; set; }
        #endregion

        #region //-- コンストラクター --
        /// <summary>
        /// XmlCoverGroupの生成
        /// </summary>
        public XmlCoverGroup()
        {
            // All three members are created up front, so a new group can be filled by callers
            // without null checks.
            VariableForm = new XmlGraphicsHost();
            FrontCover = new XmlCover();
            BackCover = new XmlCover();
        }
        #endregion
    }
}
