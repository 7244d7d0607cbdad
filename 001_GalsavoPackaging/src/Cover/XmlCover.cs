/*
 * XML model for a cover: a graphics host of shapes and text, mapped to element names by the
 * XmlArrayItem attributes, plus a Reference element naming the file a PDF cover uses. Unlike pages
 * it does not derive from CloneableBase, so it has no Id and no Clone.
 */
using System.Xml;
using System.Xml.Serialization;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Cover
{
    /// <summary>
    /// カバー専用の XML用クラス
    /// </summary>
    public class XmlCover
    {
        public XmlCover()
        {
            // Both members are created in the constructor so a new cover can be filled in without
            // null checks.
            Graphics = new Graphics.XmlGraphicsHost();
            Reference = new Pdf.XmlReference();
        }

        /// <summary>
        /// グラフィックス定義
        /// </summary>
        [XmlArrayItem("TextBlock", typeof(XmlTextBlock))]
        [XmlArrayItem("DateBlock", typeof(XmlDateBlock))]
        [XmlArrayItem("WaterMarkBlock", typeof(XmlWaterMarkBlock))]
        [XmlArrayItem("SerialNumberBlock", typeof(XmlSerialNumberBlock))]
        [XmlArrayItem("PageNumberBlock", typeof(XmlPageNumberBlock))]
        [XmlArrayItem("Line", typeof(XmlLine))]
        [XmlArrayItem("ImageBlock", typeof(XmlImageBlock))]
        [XmlArrayItem("Rectangle", typeof(XmlRectangle))]
        [XmlArrayItem("Ellipse", typeof(XmlEllipse))]
        public Graphics.XmlGraphicsHost Graphics { get; set; }

        /// <summary>
        /// PDFカバーで参照するファイルを格納
        /// </summary>
        [XmlElement("Reference")]
        public Pdf.XmlReference Reference { get; set; }
    }
}
