/*
 * Wraps one Pdf element of the PDF info XML and manages the two binary parts it points to, a
 * thumbnail image and the PDF data. The element stores only relationship ids, in ThumbnailSource
 * and Source. Each getter looks up a relationship of the matching type with that id on the wrapped
 * part, checks that the target part exists and copies its stream to a file. Each setter first
 * deletes the current part and relationship, then stores the new file under a GUID-based name in
 * the matching directory, creates a relationship and records its id. The package must be a
 * ZipPackage, because the existence checks cast it.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// ImpIPdfクラス
    /// </summary>
    /// <remarks>
    /// IPdf経由でのデータ格納/更新のための実装クラス
    /// </remarks>
    internal class ImpIPdf : XmlElementInterfaceBase<XmlPdf, XmlPdfInfo>, IPdf
    {
        /// <summary>サムネール画像格納ディレクトリ</summary>
        private string m_thumbnailDir = PackageHelper.GetPartDir(RelationshipType.Pdfthumb);

        /// <summary>PDFデータ格納ディレクトリ</summary>
        private string m_pdfDir = PackageHelper.GetPartDir(RelationshipType.Pdf);

        /// <summary>
        /// ImpIPdfクラスのコンストラクタ
        /// </summary>
        /// <param name="packEntry">GalsavoPackageオブジェクト</param>
        /// <param name="packagePart">PackagePartオブジェクト</param>
        /// <param name="pdfInfo">PdfInfo要素オブジェクト</param>
        /// <param name="pdf">Pdf要素オブジェクト</param>
        public ImpIPdf(GalsavoPackage packEntry, PackagePart packagePart, XmlPdfInfo pdfInfo, XmlPdf pdf)
            : base(packEntry, packagePart, pdfInfo, pdf) {}

        /// <summary>
        /// サムネール画像を取得する
        /// </summary>
        /// <param name="outputPath">ファイルの出力パス</param>
        public void GetThumbnail(string outputPath)
        {
            // Without a package part or an element, nothing happens and no file is written.
            if (m_packagePart != null && m_element != null)
            {
                PackageRelationshipCollection relationship = m_packagePart.GetRelationshipsByType(
                    PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb));
                PackageRelationship relationshipItem = null;
                // A null ThumbnailSource throws InvalidOperationException, whereas GetPdfData
                // simply returns when Source is null.
                if (m_element.ThumbnailSource != null)
                {
                    // Only relationships of the thumbnail type are searched, so an id belonging to
                    // another relationship type is never matched.
                    foreach (var relationItem in relationship)
                    {
                        if (relationItem.Id.Equals(m_element.ThumbnailSource))
                        {
                            relationshipItem = relationItem;
                            break;
                        }
                    }

                    // If no matching relationship exists or its target part is missing, no output
                    // file is created and an existing file at outputPath is left untouched.
                    if (relationshipItem != null &&
                        ((ZipPackage)m_packagePart.Package).PartExists(relationshipItem.TargetUri))
                    {
                        PackagePart filePart = m_packagePart.Package.GetPart(relationshipItem.TargetUri);
                        // FileMode.Create truncates an existing file at outputPath before the
                        // part's bytes are copied in.
                        using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                        {
                            using (Stream pst = filePart.GetStream(FileMode.Open, FileAccess.Read))
                            {
                                pst.CopyTo(fs);
                            }
                        }
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// サムネール画像を設定する
        /// </summary>
        /// <param name="inputPath">ファイルの入力パス</param>
        public void SetThumbnail(String inputPath)
        {
            // A null path or a file that does not exist makes the call do nothing, and the current
            // thumbnail is kept.
            if (m_packagePart != null && m_element != null && inputPath != null && File.Exists(inputPath))
            {
                // The old thumbnail part and relationship are removed before the copy. If reading
                // the input then throws, the thumbnail is already gone and ThumbnailSource still
                // holds the old id.
                DeleteThumbnail();
                String extension = Path.GetExtension(inputPath);
                // The part name is the thumbnail directory, a new GUID and the input's extension
                // including its dot. For "cover.png" this gives the directory followed by a
                // 36-character GUID and ".png".
                Uri uri = new Uri(m_thumbnailDir + Guid.NewGuid().ToString() + extension, UriKind.Relative);
                // The content type is derived from the same extension that is used in the part
                // name.
                PackagePart filePart = m_packagePart.Package.CreatePart(
                    uri, PackageHelper.GetContentTypeStringFromExt(extension));
                using (FileStream fs = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
                {
                    using (Stream pst = filePart.GetStream(FileMode.Create, FileAccess.Write))
                    {
                        fs.CopyTo(pst);
                    }
                }
                // The package generates the relationship id. Storing it in ThumbnailSource is what
                // lets GetThumbnail and DeleteThumbnail find this part again.
                PackageRelationship relationshipItem = m_packagePart.CreateRelationship(
                    uri,
                    TargetMode.Internal,
                    PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb));
                m_element.ThumbnailSource = relationshipItem.Id;
                Modified();
            }
        }

        /// <summary>
        /// PDFデータを取得する
        /// </summary>
        /// <param name="outputPath">ファイルの出力パス</param>
        public void GetPdfData(string outputPath)
        {
            // Missing part, missing element, a null Source or an unmatched relationship all end
            // the call without writing a file.
            if (m_packagePart != null && m_element != null)
            {
                PackageRelationshipCollection relationship =
                    m_packagePart.GetRelationshipsByType(
                        PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf));
                PackageRelationship relationshipItem = null;
                if (m_element.Source != null)
                {
                    foreach (var relationItem in relationship)
                    {
                        if (relationItem.Id.Equals(m_element.Source))
                        {
                            relationshipItem = relationItem;
                            break;
                        }
                    }

                    if (relationshipItem != null &&
                        ((ZipPackage)m_packagePart.Package).PartExists(relationshipItem.TargetUri))
                    {
                        PackagePart filePart = m_packagePart.Package.GetPart(relationshipItem.TargetUri);
                        using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                        {
                            using (Stream pst = filePart.GetStream(FileMode.Open, FileAccess.Read))
                            {
                                pst.CopyTo(fs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PDFデータを設定する
        /// </summary>
        /// <param name="inputPath">ファイルの入力パス</param>
        public void SetPdfData(string inputPath)
        {
            // inputPath is not checked here. A null or missing path makes FileStream throw after
            // DeletePdf has already removed the old PDF part.
            if (m_packagePart != null && m_element != null)
            {
                DeletePdf();
                String extension = Path.GetExtension(inputPath);
                Uri uri = new Uri(m_pdfDir + Guid.NewGuid().ToString() + extension, UriKind.Relative);
                // The content type is always PDF, whatever the extension is; the extension only
                // shapes the part name.
                PackagePart filePart = m_packagePart.Package.CreatePart(
                    uri, PackageHelper.GetContentTypeString(ContentType.Pdf));
                using (FileStream fs = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
                {
                    using (Stream pst = filePart.GetStream(FileMode.Create, FileAccess.Write))
                    {
                        fs.CopyTo(pst);
                    }
                    // The hash is taken again in the form CreatePdf stores, so that it describes
                    // the data now held.
                    fs.Seek(0, SeekOrigin.Begin);
                    using (MD5 md5 = MD5.Create())
                    {
                        // BitConverter yields uppercase byte pairs joined by dashes; removing the
                        // dashes and lowercasing gives 32 lowercase hex digits. For example, bytes
                        // 0A FF become "0A-FF" and then "0aff".
                        m_element.HashValue = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
                    }
                }
                PackageRelationship relationshipItem = m_packagePart.CreateRelationship(
                    uri,
                    TargetMode.Internal,
                    PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf));
                // Source is updated only after the relationship exists, so it always receives the
                // new id.
                m_element.Source = relationshipItem.Id;
                Modified();
            }
        }

        /// <summary>
        /// PDF名
        /// </summary>
        public string Name
        {
            get
            {
                if (m_element != null)
                {
                    // Name has no setter on this interface; null is returned when no element is
                    // wrapped.
                    return m_element.Name;
                }
                return null;
            }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Title;
                }
                return null;
            }
            set
            {
                if (m_element != null)
                {
                    // Without an element the new title is silently dropped.
                    m_element.Title = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// ページ数
        /// </summary>
        public int PageCount
        {
            get
            {
                if (m_element != null)
                {
                    // 0 is returned when no element is wrapped. The setter accepts any int,
                    // negatives included.
                    return m_element.PageCount;
                }
                return 0;
            }
            set
            {
                if (m_element != null)
                {
                    m_element.PageCount = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// PDFデータのハッシュ値
        /// </summary>
        public string HashValue
        {
            // Read-only; SetPdfData updates it when the PDF data changes.
            get
            {
                if (m_element != null)
                {
                    // null is returned when no element is wrapped.
                    return m_element.HashValue;
                }
                return null;
            }
        }

        /// <summary>
        /// サムネール、PDFデータを削除する
        /// </summary>
        public void DeleteAllBinData()
        {
            // The thumbnail is removed first, then the PDF. Neither helper clears ThumbnailSource
            // or Source, so the element keeps ids that no longer match any relationship.
            DeleteThumbnail();
            DeletePdf();
        }

        /// <summary>
        /// サムネールを削除する
        /// </summary>
        private void DeleteThumbnail()
        {
            // Unlike the public methods, this helper does not check m_packagePart or m_element, so
            // both must be set before it is called.
            PackageRelationshipCollection relationship = m_packagePart.GetRelationshipsByType(
                PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb));
            PackageRelationship relationshipItem = null;
            if (m_element.ThumbnailSource != null)
            {
                foreach (var relationItem in relationship)
                {
                    if (relationItem.Id.Equals(m_element.ThumbnailSource))
                    {
                        relationshipItem = relationItem;
                        break;
                    }
                }

                // The relationship is removed even when its target part is already missing, and
                // Modified runs only when a matching relationship was found.
                if (relationshipItem != null)
                {
                    if (((ZipPackage)m_packagePart.Package).PartExists(relationshipItem.TargetUri))
                    {
                        m_packagePart.Package.DeletePart(relationshipItem.TargetUri);
                    }
                    m_packagePart.DeleteRelationship(relationshipItem.Id);
                    Modified();
                }
            }
        }

        /// <summary>
        /// PDFデータを削除する
        /// </summary>
        private void DeletePdf()
        {
            // The same rules as DeleteThumbnail apply: both m_packagePart and m_element must be
            // set, and only a Source id that matches a PDF-type relationship deletes anything.
            PackageRelationshipCollection relationship = m_packagePart.GetRelationshipsByType(
                PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf));
            PackageRelationship relationshipItem = null;
            if (m_element.Source != null)
            {
                foreach (var relationItem in relationship)
                {
                    if (relationItem.Id.Equals(m_element.Source))
                    {
                        relationshipItem = relationItem;
                        break;
                    }
                }

                if (relationshipItem != null)
                {
                    if (((ZipPackage)m_packagePart.Package).PartExists(relationshipItem.TargetUri))
                    {
                        m_packagePart.Package.DeletePart(relationshipItem.TargetUri);
                    }
                    // The relationship is deleted whether or not its part existed, so it no longer
                    // points at a removed part.
                    m_packagePart.DeleteRelationship(relationshipItem.Id);
                    Modified();
                }
            }
        }
    }
}
