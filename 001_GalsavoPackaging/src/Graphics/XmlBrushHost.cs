using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// ブラシを保持するクラス
    /// </summary>
    /// <remarks>
    /// 描画仕様書ではブラシ要素は図形が保持定義するが、
    /// アプリケーション間でブラシの設定を受け渡しするため、ブラシをクラスとして独立させる。
    /// ブラシ要素はBrushHostを派生して各図形が保持定義する。
    /// </remarks>
    public class XmlBrushHost
    {
        /// <summary>
        /// ブラシ
        /// </summary>
        [XmlElement("SolidBrush", typeof(XmlSolidBrush))]
        public XmlBrushBase Brush { get; set; }
    }
}
