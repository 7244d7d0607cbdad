/*
 * A COM-visible value type for serialized paper dimensions that holds the paper kind, width and
 * height as XML attributes. Being a struct, it is copied on every assignment.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Document
{
    [ComVisible(true)][Guid("6D604916-DD06-4EAA-AB00-F5378735657B")]
    public struct PaperSize 
	{
		[XmlAttribute("Size")]
		public PaperType Size;
        
        [XmlAttribute("PaperWidth")]
        public double PaperWidth;

        [XmlAttribute("PaperHeight")]
        public double PaperHeight;

        /// <summary>
        /// 標準用紙サイズであるA4を設定する
        /// </summary>
        public static PaperSize Default {
            get {
                PaperSize ret = new PaperSize();
                ret.Size = PaperType.A4;
                // Default builds a fresh A4 value on each read; the height figure is the larger of
                // the two.
                ret.PaperHeight = 1122.519685039370039370078740157;
                ret.PaperWidth = 793.7007874015748031496062992126;
                return ret;
            }
        }
    }
}
