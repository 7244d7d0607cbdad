/*
 * Manages the ordered list of PdfRef items inside a Reference element. Add, delete and clear work
 * directly on the element's PdfRefs list, and each change is followed by Modified. Every item
 * access creates a new ImpIPdfRef wrapper that shares the package, the part and the root with this
 * object. Indexes are list positions, so deleting an item shifts every item after it down by one.
 * When no element is wrapped, the methods return null, -1 or 0, or do nothing.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// ImpIReferenceクラス
    /// </summary>
    /// <remarks>
    /// IReference経由でのデータ格納/更新のための実装クラス
    /// </remarks>
    internal class ImpIReference<TRoot> : XmlElementInterfaceBase<XmlReference, TRoot>, IReference
    {
        /// <summary>
        /// ImpIReferenceクラスのコンストラクタ
        /// </summary>
        /// <param name="packEntry">GalsavoPackageオブジェクト</param>
        /// <param name="packagePart">PackagePartオブジェクト</param>
        /// <param name="rootElement">Print要素オブジェクト</param>
        /// <param name="element">Reference要素オブジェクト</param>
        public ImpIReference(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlReference element)
            : base(packEntry, packagePart, rootElement, element) {}

        /// <summary>
        /// PDF参照情報の項目を取得する
        /// </summary>
        /// <param name="index">項目のindex</param>
        /// <returns>IPdfRefオブジェクト</returns>
        public IPdfRef GetPdfRef(int index)
        {
            if (m_element != null)
            {
                // Each call builds a new wrapper, so two calls with the same index give distinct
                // objects over the same element. An index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return new ImpIPdfRef<TRoot>(m_packEntry, m_packagePart, m_rootElement, m_element.PdfRefs[index]);
            }
            return null;
        }

        /// <summary>
        /// PDF参照情報の項目を追加する
        /// </summary>
        /// <param name="pdf">PDF参照先</param>
        /// <param name="page">ページ</param>
        /// <param name="rotation">回転角度</param>
        /// <returns>IPdfRefオブジェクト</returns>
        public IPdfRef AddPdfRef(IPdf pdf, UInt16 page, double rotation)
        {
            if (m_element != null)
            {
                // Only Ref, Page and Rotation are set; the other settings keep the defaults of a
                // new XmlPdfRef. pdf must not be null, because its Name is read.
                XmlPdfRef pdfRef = new XmlPdfRef();
                pdfRef.Ref = pdf.Name;
                pdfRef.Page = page;
                pdfRef.Rotation = rotation;
                // The item is appended at the end, so its index equals the previous count; with
                // two items it lands at index 2.
                m_element.PdfRefs.Add(pdfRef);
                Modified();
                return new ImpIPdfRef<TRoot>(m_packEntry, m_packagePart, m_rootElement, pdfRef);
            }
            return null;
        }

        /// <summary>
        /// PDF参照情報の項目を削除する。
        /// </summary>
        /// <param name="index">項目のindex</param>
        public void DeletePdfRef(int index)
        {
            if (m_element != null)
            {
                // RemoveAt shifts the later items down: removing index 0 from a, b, c leaves b at
                // 0 and c at 1. Existing wrappers keep pointing at their own elements.
                m_element.PdfRefs.RemoveAt(index);
                Modified();
            }
        }

        /// <summary>
        /// PDF参照情報の項目を全て削除する。
        /// </summary>
        public void DeleteAllPdfRef()
        {
            if (m_element != null)
            {
                m_element.PdfRefs.Clear();
                Modified();
            }
        }

        /// <summary>
        /// PDF参照情報のindexを取得する
        /// </summary>
        /// <param name="pdfRef">PDF参照情報のオブジェクト</param>
        /// <returns>PDF参照情報オブジェクトのindex</returns>
        public int IndexOfPdfRef(IPdfRef pdfRef)
        {
            if (m_element != null)
            {
                // pdfRef must be an ImpIPdfRef with the same TRoot; another implementation throws
                // InvalidCastException. -1 is returned when its element is no longer in the list,
                // for example after DeletePdfRef.
                return m_element.PdfRefs.IndexOf(((ImpIPdfRef<TRoot>)pdfRef).PdfRef);
            }
            return -1;
        }

        /// <summary>
        /// PDF参照情報の項目数
        /// </summary>
        public int PdfRefCount
        {
            get
            {
                if (m_element != null)
                {
                    // The count is read live from the list, so it reflects every add and delete
                    // made through this object.
                    return m_element.PdfRefs.Count;
                }
                return 0;
            }
        }
    }
}
