/*
 * Solid fill brush. The colour is kept as a Color value and reaches XML only through a string
 * attribute.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 塗りつぶしブラシ
    /// </summary>
    [XmlType("SolidBrush")]
    public class XmlSolidBrush : XmlBrushBase
    {
        /// <summary>
        /// 単色
        /// </summary>
        [XmlAttribute("Color")]
        public string _Color
        {
            get
            {
                // _Color converts the Color to text when serializing and parses it back when
                // reading, so Color itself is XmlIgnore.
                return Color.ConvertToString(this.Color);
            }
            set
            {
                this.Color = Color.ConvertFromString(value);
            }
        }

        [XmlIgnore]
        public Color Color { get; set; }

        protected override object OnClone(object obj)
        {
            // Only Color is copied here; the base OnClone then returns the object unchanged.
            XmlSolidBrush left = obj as XmlSolidBrush;
            left.Color = this.Color;
            return base.OnClone(left);
        }
    }
}
