/*
 * Root object of the contents XML, written as a Contents element in its own namespace. It holds
 * the ordered list of page groups and a DynamicForm host of variable marks printed on front and
 * back. The XmlArrayItem attributes give each accepted shape class its own element name inside
 * DynamicForm.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Contents
{
    /// <summary>XmlRootアトリビュートで宣言したルートで出力</summary>
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2011/04/contents", ElementName = "Contents")]
    public class XmlContents : ICruRetXmlRoot
    {
        /* Common section */
        public XmlContents()
        {
            // Both containers are created here so callers can add page groups and marks to a new
            // instance without null checks.
            PageSequence = new List<XmlPageGroup>();
            DynamicForm = new XmlGraphicsHost();
        }

        /* Contents Section */
        /// <summary>ページシークエンス</summary>
        [XmlArrayItem("PageGroup", Type = typeof(XmlPageGroup))]
        public List<XmlPageGroup> PageSequence { get; set; }

        /// <summary>表裏に付与する可変帳合マーク</summary>
        [XmlArrayItem("TextBlock", typeof(XmlTextBlock))]
        [XmlArrayItem("DateBlock", typeof(XmlDateBlock))]
        [XmlArrayItem("WaterMarkBlock", typeof(XmlWaterMarkBlock))]
        [XmlArrayItem("SerialNumberBlock", typeof(XmlSerialNumberBlock))]
        [XmlArrayItem("PageNumberBlock", typeof(XmlPageNumberBlock))]
        [XmlArrayItem("Line", typeof(XmlLine))]
        [XmlArrayItem("ImageBlock", typeof(XmlImageBlock))]
        [XmlArrayItem("Rectangle", typeof(XmlRectangle))]
        [XmlArrayItem("Ellipse", typeof(XmlEllipse))]
        public XmlGraphicsHost DynamicForm { get; set; }
    }
}
