/*
 * Manages the PDF entries in the PDF-info XML part. Entries are found by reference name, index or
 * content hash, created from a file on disk, and deleted together with their stored binary data.
 * Every member calls ValidateInstanse first, and each lookup wraps the matching XmlPdf in a new
 * ImpIPdf. Members that change the list call Modified(); lookups do not.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Security.Cryptography;

namespace Galsavo.Packaging.Pdf
{
    internal class ImpIPdfInfo : XmlPartsInterfaceBase<XmlPdfInfo>, IPdfInfo
    {

        internal ImpIPdfInfo (GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart)
			: base(packEntry, packagePart)
		{

		}


        /// <summary>
        /// 指定された名前をもつPDF情報を返す
        /// </summary>
        /// <param name="refName">PDF名</param>
        public IPdf GetPdf(string refName)
        {
            ValidateInstanse();
            // Only null is rejected here; an empty name is searched like any other and ends in the
            // not-found exception unless an entry has that name.
            if (refName == null)
            {
                throw new System.ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");
            }
            foreach (var item in m_xmlInstanse.PdfList)
            {
                // string.Equals is ordinal and case-sensitive, so "Doc" does not find "doc".
                if (item.Name.Equals(refName))
                {
                    return new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, item);
                }
            }
            throw new System.ArgumentException("指定した参照名を持つPDFは存在しません。\nName : " + refName, "refName");

        }

        /// <summary>指定した要素番号のPDF情報を返す</summary>
        public IPdf GetPdfFromIndex(int index)
        {
            ValidateInstanse();
            // There is no range check here; an index outside 0 to PdfCount - 1 throws
            // ArgumentOutOfRangeException from the list.
            return new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.PdfList[index]);
        }

        /// <summary>
        /// PDF情報を作成する。参照名は固有でなければならない。
        /// </summary>
        /// <param name="refName">新規の参照名</param>
        /// <param name="pdfPath">PDFパス</param>
        /// <param name="thumbPath">サムネイルファイルパス</param>
        public IPdf CreatePdf(string refName, string pdfPath, string thumbPath)
        {
            ValidateInstanse();
            if (refName == null | (refName != null && refName.Length == 0))
            {
                throw new System.ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");
            }
            // The duplicate check runs before the file is opened, so a name already in use fails
            // without reading pdfPath.
            foreach (var item in m_xmlInstanse.PdfList)
            {
                if (item.Name.Equals(refName))
                {
                    throw new System.ArgumentException("指定された参照名はすでに使用されています。\nName : " + refName, "refName");
                }
            }

            var ret = new XmlPdf();
            ret.Name = refName;

            string pdfData = string.Empty;
            using (var fs = new FileStream(pdfPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                using (MD5 md5 = MD5.Create())
                {
                    Byte[] source = md5.ComputeHash(fs);
                    // BitConverter gives uppercase byte pairs joined by dashes, such as 0A-FF;
                    // removing the dashes and lowercasing gives 0aff, so the stored MD5 hash is 32
                    // lowercase hex characters.
                    pdfData = BitConverter.ToString(source).Replace("-", "").ToLower();
                }
                ret.HashValue = pdfData;
            }

            // The entry is added before the PDF and thumbnail are stored; if SetPdfData or
            // SetThumbnail throws, the entry stays in PdfList and Modified() is not reached.
            m_xmlInstanse.PdfList.Add(ret);
            var pdf = new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, ret);
            pdf.SetPdfData(pdfPath);
            pdf.SetThumbnail(thumbPath);

            Modified();
            return pdf;
        }

        /// <summary>
        /// PDF情報を削除する
        /// </summary>
        /// <param name="refName">PDF名</param>
        public void DeletePdf(string refName)
        {
            ValidateInstanse();
            if ( refName == null | (refName != null && refName.Length ==0 ))
            {
                throw new System.ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");
            }
            foreach (var item in m_xmlInstanse.PdfList)
            {
                if (item.Name.Equals(refName))
                {
                    new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, item).DeleteAllBinData();
                    // Removing inside the foreach works only because the method returns right
                    // after; continuing the loop would make the enumerator throw. The binary data
                    // is deleted first, while the entry is still in the list.
                    m_xmlInstanse.PdfList.Remove(item);
                    Modified();
                    return;
                }
            }
            throw new System.ArgumentException("指定した参照名を持つPDFは存在しません。\nName : " + refName, "refName");
        }

        /// <summary>
        /// 格納しているPDF数を返す。
        /// </summary>
        public int PdfCount
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.PdfList.Count;
            }
        }

        /// <summary>
        /// ハッシュ値から一致するPDFを検索し、存在する場合返す
        /// 存在しない場合はnullを返す。
        /// </summary>
        public IPdf GetPdfFromHashValue(string hashValue)
        {
            ValidateInstanse();
            if (hashValue == null)
            {
                throw new System.ArgumentException("PDFハッシュ値はnullや空文字以外を指定する必要があります。", "hashValue");
            }
            foreach (var item in m_xmlInstanse.PdfList)
            {
                // The search value must be in the lowercase hex form that CreatePdf stores; an
                // uppercase hash does not match, and entries with no hash are skipped.
                if (item.HashValue != null && item.HashValue.Equals(hashValue))
                {
                    return new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, item);
                }
            }
            // Unlike GetPdf, a miss returns null instead of throwing.
            return null;
        }
    }

}
