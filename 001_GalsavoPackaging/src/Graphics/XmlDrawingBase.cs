/*
 * XML-serializable shape classes. XmlDrawingBase holds region, transform, stroke width, dash and
 * stroke colour; XmlBoundsBase adds a bounding-rectangle string and a fill; XmlTextBlock adds text
 * layout and font; XmlRectangle, XmlDateBlock and XmlWaterMarkBlock add no fields. Cloning chains
 * up the hierarchy: CloneableBase.Clone creates the blank object, each level's OnClone copies its
 * own fields and calls its base, and classes with no override reuse their parent's.
 */
using System;
using System.Xml;
using System.Security;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 描画要素とバウンディングボックスは別々によって.
    /// タイトル、ページ番号、通し番号、日付けといったテキスト情報は
    /// バウンディングボックスを使用するIBoundsBase継承クラスを使用.
    /// </summary>
    public abstract class XmlDrawingBase : CloneableBase
    {
        /// <summary>描画対象エリア</summary>
        [XmlAttribute("TargetRegion")]
        public RegionType TargetRegion { get; set; }

        /// <summary>描画物の RenderTransform [A, B, C, D, E, F]</summary>
        [XmlAttribute("RenderTransform")]
        public String RenderTransform { get; set; }

        /// <summary>線等の太さ</summary>
        [XmlAttribute("Stroke")]
        public Double Stroke { get; set; }

        /// <summary>Dashの種類</summary>
        [XmlAttribute("LineDash")]
        public LineDashType LineDash { get; set; }

        /// <summary>
        /// The serializer skips this facade; the brush is read and written through the _StrokeColor
        /// host, which appears in XML as the StrokeColor element.
        /// </summary>
        [XmlIgnore]
        public XmlBrushBase StrokeColor { get { return _StrokeColor.Brush; } set { _StrokeColor.Brush = value; } }

        [XmlElement("StrokeColor",typeof(XmlBrushHost))]
        public XmlBrushHost _StrokeColor { get; set; }

        public XmlDrawingBase()
        {
            // The host must exist before StrokeColor is used, because the facade reaches through
            // it without a null check; the transform starts as the identity matrix.
            _StrokeColor = new XmlBrushHost();
            Matrix newM = new Matrix() { A = 1, B = 0, C = 0, D = 1, E = 0, F = 0 };
            RenderTransform = newM.ToString(); //RenderTransform [1,0,0,1,0,0]
        }
        protected override object OnClone(object obj)
        {
            // obj is the blank instance from Clone, so the cast holds; Id is left as the clone's
            // own fresh value.
            XmlDrawingBase clone = obj as XmlDrawingBase;
            clone.TargetRegion = TargetRegion;
            clone.RenderTransform = RenderTransform;
            clone.Stroke = Stroke;
            clone.LineDash = LineDash;
            // The brush is copied through its own Clone, and a null brush stays null.
            clone.StrokeColor = StrokeColor != null ? (XmlBrushBase)StrokeColor.Clone() : null;
            return clone;
        }

    }

    /// <summary>
    /// バウンディングボックスで面的に矩形、ダイヤ等の形状描画を行う為の要素.
    /// 矩形描画はこの要素の <Rectangle> で実現.
    /// 档折ガイドラインは <Line> で実現.
    /// </summary>
    public class XmlBoundsBase : XmlDrawingBase
    {
        /// <summary>矩形のバウンディングボックス</summary>
        [XmlAttribute("BoundsRect")]
        public String BoundsRect { get; set; }

        /// <summary>
        /// Same facade pattern as StrokeColor, backed by the _Fill host, which is written as the
        /// Fill element.
        /// </summary>
        [XmlIgnore]
        public XmlBrushBase Fill { get { return _Fill.Brush; } set { _Fill.Brush = value; } }

        [XmlElement("Fill",typeof(XmlBrushHost))]
        public XmlBrushHost _Fill { get; set; }

        public XmlBoundsBase() { _Fill = new XmlBrushHost(); }

        protected override object OnClone(object obj)
        {
            XmlBoundsBase clone = obj as XmlBoundsBase;
            clone.BoundsRect = BoundsRect;
            // This runs before the base copy; the order does not matter because each level writes
            // different fields.
            clone.Fill = Fill != null ? (XmlBrushBase)Fill.Clone() : null;
            return base.OnClone(clone);
        }
    }

    /// <summary>矩形;他XmlBoundsBase</summary>
    public class XmlRectangle : XmlBoundsBase
    {
        public XmlRectangle() { }
    }

    /// <summary>テキスト表示等の面的要素</summary>
    public class XmlTextBlock : XmlRectangle
    {
        /// <summary>垂直方向整列指定</summary>
        [XmlAttribute("VerticalTextAlign")]
        public VAlignType VerticalTextAlign { get; set; }

        /// <summary>水平方向整列指定</summary>
        [XmlAttribute("HorizontalTextAlign")]
        public HAlignType HorizontalTextAlign { get; set; }

        /// <summary>テキストの表示方向</summary>
        [XmlAttribute("TextOrientation")]
        public OrientationType TextOrientation { get; set; }

        /// <summary>サンプル出力文字</summary>
        [XmlAttribute("Text")]
        public String Text { get; set; }

        /// <summary>フォント属性は独立</summary>
        [XmlElement("FontStyle")]
        public FontStyle FontStyle { get; set; }

        public XmlTextBlock() { }

        protected override object OnClone(object obj)
        {
            XmlTextBlock clone = obj as XmlTextBlock;
            clone.VerticalTextAlign = VerticalTextAlign;
            clone.HorizontalTextAlign = HorizontalTextAlign;
            clone.TextOrientation = TextOrientation;
            clone.Text = Text;
            // Unlike the brushes, FontStyle is assigned without a Clone call.
            clone.FontStyle = FontStyle;
            // Example: cloning an XmlDateBlock creates a new XmlDateBlock whose constructors make
            // both brush hosts and the identity transform. This method then copies the text
            // fields, XmlBoundsBase copies BoundsRect and Fill, and XmlDrawingBase copies the
            // rest.
            return base.OnClone(clone);
        }
    }

    /// <summary>日付文字列出力;XmlTextBlockの亜種</summary>
    public class XmlDateBlock : XmlTextBlock
    {
        public XmlDateBlock() { }
    }

    /// <summary>ウォーターマーク用テキスト出力;XmlTextBlockの亜種</summary>
    public class XmlWaterMarkBlock : XmlTextBlock
    {
        public XmlWaterMarkBlock() { }
    }
}
