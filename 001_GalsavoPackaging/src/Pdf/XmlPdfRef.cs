using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// PDF参照を表す
    /// </summary>
    public class XmlReference : ICloneable
    {
        /// <summary>
        /// PDF参照の配列
        /// </summary>
        [XmlElement("PdfRef")]
        public List<XmlPdfRef> PdfRefs { get; set; }


        public XmlReference()
        {
            PdfRefs = new List<XmlPdfRef>();
        }

        /// <summary>
        /// ディープコピーを行う
        /// </summary>
        public object Clone()
        {
            // Each XmlPdfRef is cloned through CloneableBase, so the copies share no ref objects
            // with the source.
            var newPdfRef = new XmlReference();

            foreach (var item in PdfRefs)
            {
                newPdfRef.PdfRefs.Add((XmlPdfRef)item.Clone());
            }

            return newPdfRef;
        }

    }

    /// <summary>
    /// PDF参照を表す
    /// </summary>
    public class XmlPdfRef : CloneableBase
    {
        /// <summary>
        /// 参照名
        /// </summary>
        [XmlAttribute("Ref")]
        public string Ref { get; set; }

        /// <summary>
        /// ページ番号
        /// </summary>
        [XmlAttribute("Page")]
        public ushort Page { get; set; }

        /// <summary>
        /// 回転角度
        /// </summary>
        [XmlAttribute("Rotation")]
        public double Rotation { get; set; }

        /// <summary>
        /// 挿入先の領域タイプ
        /// </summary>
        [XmlAttribute("TargetRegion")]
        public RegionType TargetRegion { get; set; }

        /// <summary>
        /// 垂直揃え
        /// </summary>
        [XmlAttribute("VerticalAlign")]
        public VAlignType VerticalAlign { get; set; }

        /// <summary>
        /// 水平揃え
        /// </summary>
        [XmlAttribute("HorizontalAlign")]
        public HAlignType HorizontalAlign { get; set; }

        [XmlAttribute("EnlargeScaling")]
        public ScalingType EnlargeScaling { get; set; }

        [XmlAttribute("ReduceScaling")]
        public ScalingType ReduceScaling { get; set; }


        /// <summary>
        /// OnClone receives the new object from CloneableBase and fills it in. Ref, Page, Rotation,
        /// TargetRegion, both alignments and both scalings are copied.
        /// </summary>
        protected override object OnClone(object obj)
        {
            var clonedItem = obj as XmlPdfRef;

            clonedItem.Ref = Ref;

            clonedItem.Page = Page;

            clonedItem.Rotation = Rotation;

            clonedItem.TargetRegion = TargetRegion;

            clonedItem.VerticalAlign = VerticalAlign;

            clonedItem.HorizontalAlign = HorizontalAlign;

            clonedItem.EnlargeScaling = EnlargeScaling;

            clonedItem.ReduceScaling = ReduceScaling;

            return obj;
        }

    }

}
