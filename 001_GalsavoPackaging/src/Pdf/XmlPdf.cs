using System.Xml.Serialization;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// Pdfを表す。
    /// </summary>
    public class XmlPdf
    {
        /// <summary>参照名</summary>
        [XmlAttribute]
        public string Name { get; set; }
        
        /// <summary>タイトル</summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>PDFページ数</summary>
        [XmlAttribute]
        public int PageCount { get; set; }

        /// <summary>PDF格納URI</summary>
        [XmlAttribute]
        public string Source { get; set; }

        /// <summary>PDFサムネイル格納URI</summary>
        [XmlAttribute]
        public string ThumbnailSource { get; set; }

        /// <summary>
        /// PDFデータから作成したハッシュ値
        /// </summary>
        [XmlAttribute]
        public string HashValue { get; set; }

    }
}
