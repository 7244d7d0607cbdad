/*
 * Wraps one PdfRef element. The element names a PDF and carries a page number, a rotation, a
 * target region, alignment and scaling settings. Ref resolves the stored name through the package
 * document's PdfInfo on each read, so the IPdf it returns follows the current info, not a stored
 * object. Apart from PdfRef, each getter returns a fixed default when no element is wrapped, and
 * each setter then does nothing. Otherwise each setter writes the element and calls Modified.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// ImpIPdfRefクラス
    /// </summary>
    /// <remarks>
    /// IPdfRef経由でのデータ格納/更新のための実装クラス
    /// </remarks>
    internal class ImpIPdfRef<TRoot> : XmlElementInterfaceBase<XmlPdfRef, TRoot>, IPdfRef
    {
        /// <summary>
        /// PdfRef要素オブジェクト
        /// </summary>
        public XmlPdfRef PdfRef
        {
            get
            {
                // Exposes the raw element; ImpIReference.IndexOfPdfRef uses it to find this item's
                // position in the PdfRefs list.
                return m_element;
            }
        }

        /// <summary>
        /// ImpIPdfRefクラスのコンストラクタ
        /// </summary>
        /// <param name="packEntry">GalsavoPackageオブジェクト</param>
        /// <param name="packagePart">PackagePartオブジェクト</param>
        /// <param name="root">親要素オブジェクト</param>
        /// <param name="pdf">PdfRef要素オブジェクト</param>
        public ImpIPdfRef(GalsavoPackage packEntry, PackagePart packagePart, TRoot root, XmlPdfRef pdf)
            : base(packEntry, packagePart, root, pdf) {}

        /// <summary>
        /// 参照PDF
        /// </summary>
        public IPdf Ref
        {
            get
            {
                if (m_element != null)
                {
                    // If the document has no PdfInfo, Ref returns null. Otherwise the lookup by
                    // name is left to GetPdf, and its result is returned as it is.
                    IPdfInfo pdfInfo = m_packEntry.GetDocument().GetPdfInfo();
                    if (pdfInfo != null)
                    {
                        return pdfInfo.GetPdf(m_element.Ref);
                    }
                }
                return null;
            }
            set
            {
                if (m_element != null)
                {
                    // Only the PDF's name is stored, so the link is by name. A null value throws
                    // NullReferenceException before anything is written.
                    m_element.Ref = value.Name;
                    Modified();
                }
            }
        }

        /// <summary>
        /// ページ番号
        /// </summary>
        public UInt16 PageNum
        {
            get
            {
                if (m_element != null)
                {
                    // PageNum reads and writes the element's Page attribute. Its UInt16 type
                    // limits it to 0..65535.
                    return m_element.Page;
                }
                return 0;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.Page = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 取り込み角度
        /// </summary>
        public double PageAngle
        {
            get
            {
                if (m_element != null)
                {
                    // PageAngle maps to Rotation and is stored without normalization, so 450 stays
                    // 450 rather than becoming 90.
                    return m_element.Rotation;
                }
                return 0;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.Rotation = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 対象領域
        /// </summary>
        public RegionType TargetRegion
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.TargetRegion;
                }
                // Contents is only the value reported when no element is wrapped; it is not
                // written anywhere.
                return RegionType.Contents;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.TargetRegion = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 垂直方向の整列
        /// </summary>
        public VAlignType VerticalAlign
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.VerticalAlign;
                }
                // Top is returned only when no element is wrapped; a real element's value comes
                // from the XML.
                return VAlignType.Top;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.VerticalAlign = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 水平方向の整列
        /// </summary>
        public HAlignType HorizontalAlign
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.HorizontalAlign;
                }
                // Left is returned only when no element is wrapped.
                return HAlignType.Left;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.HorizontalAlign = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 拡大設定
        /// </summary>
        public ScalingType EnlargeScaling
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.EnlargeScaling;
                }
                // Both EnlargeScaling and ReduceScaling report AutoScale when no element is
                // wrapped.
                return ScalingType.AutoScale;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.EnlargeScaling = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 縮小設定
        /// </summary>
        public ScalingType ReduceScaling
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.ReduceScaling;
                }
                return ScalingType.AutoScale;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.ReduceScaling = value;
                    Modified();
                }
            }
        }
    }
}
