/*
 * Root of the PDF-info XML part, serialized under its own namespace, with each list entry written
 * as a Pdf element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// PdfInfoを表す
    /// </summary>
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2011/04/pdfinfo", ElementName = "PdfInfo")]
    public class XmlPdfInfo : ICruRetXmlRoot
    {
        /// <summary>
        /// Pdfの配列
        /// </summary>
        [XmlElement("Pdf")]
        public List<XmlPdf> PdfList { get; set; }

        public XmlPdfInfo()
        {
            // A new or element-less document gets an empty list, never null.
            PdfList = new List<XmlPdf>();
        }
    }

}
