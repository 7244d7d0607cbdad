/*
 * Page entries of the contents XML: XmlPageBase carries the input tray and a graphics host of
 * overlaid shapes and text, XmlPage adds N-up settings and a reference to a PDF or TIFF page, and
 * XmlTitlePage adds nothing. Cloning goes through CloneableBase.Clone, which instantiates the
 * runtime type; XmlPage.OnClone then copies its own fields and passes the object to
 * XmlPageBase.OnClone for the shared ones.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// 断片情報よりクラスを派生
    /// </summary>
    public abstract class XmlPageBase : CloneableBase
    {
        public XmlPageBase()
        {
            // Created up front because OnClone calls Graphics.Clone, which would throw if Graphics
            // were null.
            Graphics = new Graphics.XmlGraphicsHost();
        }

        /// <summary>ページ挿入位置の給紙トレイ</summary>
        [XmlAttribute("InputTray")]
        public InputTrayType InputTray { get; set; }

        /// <summary>ページ挿入位置への重畳可変図形、文字列</summary>
        [XmlArrayItem("TextBlock", typeof(Graphics.XmlTextBlock))]
        [XmlArrayItem("DateBlock", typeof(Graphics.XmlDateBlock))]
        [XmlArrayItem("WaterMarkBlock", typeof(Graphics.XmlWaterMarkBlock))]
        [XmlArrayItem("SerialNumberBlock", typeof(Graphics.XmlSerialNumberBlock))]
        [XmlArrayItem("PageNumberBlock", typeof(Graphics.XmlPageNumberBlock))]
        [XmlArrayItem("Line", typeof(Graphics.XmlLine))]
        [XmlArrayItem("ImageBlock", typeof(Graphics.XmlImageBlock))]
        [XmlArrayItem("Rectangle", typeof(Graphics.XmlRectangle))]
        [XmlArrayItem("Ellipse", typeof(Graphics.XmlEllipse))]
        public Graphics.XmlGraphicsHost Graphics { get; set; }

        /// <summary>
        /// obj is the blank instance made by CloneableBase.Clone, so the cast holds for every
        /// subclass; Id is not copied, so the clone keeps its own fresh Id.
        /// </summary>
        protected override object OnClone(object obj)
        {
            ((XmlPageBase)obj).InputTray = InputTray;
            ((XmlPageBase)obj).Graphics = (Graphics.XmlGraphicsHost)Graphics.Clone();
            return obj;
        }
    }

    /// <summary>
    /// ページの属性
    /// </summary>
    public class XmlPage : XmlPageBase
    {
        public XmlPage()
        {
            Reference = new Pdf.XmlReference();
        }

        /// <summary>N-Up 設定</summary>
        [XmlAttribute("Nup")]
        public NupType Nup { get; set; }

        /// <summary>N-Up Orientation 設定</summary>
        [XmlAttribute("NupOrientation")]
        public NupOrientationType NupOrientation { get; set; }

        /// <summary>PDF,TIFF の参照ページ</summary>
        [XmlElement("Reference")]
        public Pdf.XmlReference Reference { get; set; }

        protected override object OnClone(object obj)
        {
            XmlPage page = obj as XmlPage;
            page.Nup = Nup;
            page.NupOrientation = NupOrientation;
            // Reference is copied through its own Clone rather than assigned, and a null Reference
            // would throw here.
            page.Reference = (Pdf.XmlReference)Reference.Clone();
            // Passing the same object to the base lets XmlPageBase fill InputTray and Graphics
            // before it goes back to Clone.
            return base.OnClone(page);
        }
    }

    /// <summary>
    /// ページの属性
    /// </summary>
    public class XmlTitlePage : XmlPageBase
    {
        /// <summary>
        /// Uses XmlPageBase.OnClone unchanged, so cloning a title page copies only the tray and
        /// graphics.
        /// </summary>
        public XmlTitlePage() { }
    }
}
