/*
 * Holds the document's core metadata for XML serialization. The two timestamps are serialized as
 * the strings _Created and _Modified and exposed as DateTime through ignored properties that
 * convert with the invariant culture.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// コアプロパティを表す
    /// </summary>
    public class XmlCoreProperties
    {
        /// <summary>
        /// タイトルを表す文字列
        /// </summary>
        [XmlAttribute("Title")]
        public string Title { get; set; }

        /// <summary>
        /// 件名を表す文字列
        /// </summary>
        [XmlAttribute("Subject")]
        public string Subject { get; set; }

        /// <summary>作成者を表す文字列 </summary>
        [XmlAttribute("Creator")]
        public string Creator { get; set; }

        /// <summary>
        /// Public because XmlSerializer writes only public members; this string is what appears in
        /// the Created attribute.
        /// </summary>
        [XmlAttribute("Created")]
        public string _Created;

        /// <summary>
        /// XmlIgnore keeps the serializer from writing the DateTime a second time next to _Created.
        /// </summary>
        [XmlIgnore]
        /// <summary>作成日時を表すDateTime</summary>
        public DateTime Created
        {
            get
            {
                // Parsing the stored text means a null or malformed attribute throws on read, and
                // fractional seconds dropped by the invariant format are not recovered.
                return DateTime.Parse(_Created, CultureInfo.InvariantCulture);
            }
            set
            {
                _Created = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute("Modified")]
        public string _Modified;

        [XmlIgnore]
        /// <summary>更新日を表すDateTime </summary>
        public DateTime Modified
        {
            get
            {
                return DateTime.Parse(_Modified, CultureInfo.InvariantCulture);
            }
            set
            {
                _Modified = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>最終更新者を表す文字列 </summary>
        [XmlAttribute("LastModifiedBy")]
        public string LastModifiedBy { get; set; }

        /// <summary>Languageを表す文字列 </summary>
        [XmlAttribute("Language")]
        public string Language { get; set; }

        /// <summary>Versionを表す文字列 </summary>
        [XmlAttribute("Version")]
        public string Version { get; set; }

        public XmlCoreProperties()
        {
            // Both stamps start at construction time; on deserialization, an attribute present in
            // the XML overwrites this value and an absent one leaves it.
            Created = DateTime.Now;
            Modified = DateTime.Now;
        }
    }
}
