/*
 * Image drawing element: a rectangle plus attributes naming the image resource directory, the
 * image origin and a scale factor.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// リソースに定義された画像を表示する図形
    /// </summary>
    public class XmlImageBlock : XmlRectangle
    {
        /// <summary>
        /// マーク画像の原点
        /// X-left表記
        /// </summary>
        [XmlAttribute("ImageOrigin")]
        public string ImageOrigin { get; set; }

        /// <summary>
        /// 拡大率
        /// </summary>
        [XmlAttribute("ImageScale")]
        public double ImageScale { get; set; }

        /// <summary>
        /// マーク画像につけたリソースのディレクトリ名
        /// </summary>
        [XmlAttribute("ImageSource")]
        public string ImageSource { get; set; }

        /// <summary>
        /// 各グラフィック要素のメンバを複製して複製を返す
        /// </summary>
        /// <param name="obj">複製先の候補</param>
        /// <returns>メンバを複製した要素</returns>
        protected override object OnClone(object obj)
        {
            // obj must be an XmlImageBlock or a derived type; otherwise the as-cast gives null and
            // the next assignment throws.
            XmlImageBlock left = obj as XmlImageBlock;
            left.ImageOrigin = this.ImageOrigin;
            left.ImageScale = this.ImageScale;
            left.ImageSource = this.ImageSource;
            // The base OnClone then copies the rectangle and drawing members into the same object.
            return base.OnClone(left);
        }
    }
}
