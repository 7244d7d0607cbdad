/*
 * Line drawing element. Its start and end points are stored as text attributes, which ImpILine
 * converts to and from Point values.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 線要素
    /// </summary>
    public class XmlLine : XmlDrawingBase
    {
        /// <summary>
        /// 始点
        /// </summary>
        [XmlAttribute("StartPoint")]
        public string StartPoint { get; set; }

        /// <summary>
        /// 終点
        /// </summary>
        [XmlAttribute("EndPoint")]
        public string EndPoint { get; set; }

        /// <summary>
        /// 各グラフィック要素のメンバを複製して複製を返す
        /// </summary>
        /// <param name="obj">複製先の候補</param>
        /// <returns>メンバを複製した要素</returns>
        protected override object OnClone(object obj)
        {
            // The copy receives the same point strings, then base.OnClone adds the shared drawing
            // members.
            XmlLine left = obj as XmlLine;
            left.StartPoint = this.StartPoint;
            left.EndPoint = this.EndPoint;
            return base.OnClone(left);
        }
    }
}
