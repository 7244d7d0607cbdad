/*
 * Wraps the document part of a package. It reads and writes the four property groups held in that
 * part's XML, and it manages three child parts reached through relationships. The property getters
 * build a new wrapper over the same XML object on each call. The Contents, CoverGroup and PdfInfo
 * wrappers are parsed once, on first access, and kept in fields. The Create methods replace any
 * existing child part with a new empty one and cache it. OnFlushXML, Dispose and
 * DeleteAllRelationalPart pass through all three cached children, so those parts are committed,
 * released or removed along with this one.
 */
using System;
using System.IO.Packaging;

using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Pdf;
using Galsavo.Packaging.Cover;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// ドキュメント情報を保持するRPパートのクラス
    /// </summary>
    internal class ImpIDocument : XmlPartsInterfaceBase<XmlDocument>, IDocument
    {
        /// <summary>
        /// コンテンツのキャッシュ
        /// </summary>
        private ImpIContents m_cashContents;

        /// <summary>
        /// カバーグループのキャッシュ
        /// </summary>
        private ImpICoverGroup m_cashCoverGroup;

        /// <summary>
        /// PDF情報のキャッシュ
        /// </summary>
        private ImpIPdfInfo m_cashPdfInfo;

        /// <summary>
        /// ドキュメント情報クラスコンストラクタ
        /// </summary>
        /// <param name="packEntry">パッケージクラスのインスタンス</param>
        /// <param name="packagePart">RPパートクラスのインスタンス</param>
        internal ImpIDocument(GalsavoPackage packEntry, PackagePart packagePart)
            : base(packEntry, packagePart)
        { }

        /**
         * 4つのプロパティを取得
         * 存在しなかった場合は、RPNullObjectエラー
         */
        #region IDocument メンバ

        /// <summary>
        /// IDocument.CoreProperties
        /// </summary>
        public ICoreProperties GetCoreProperties()
        {
            // Nothing is cached here: each call builds a fresh wrapper over the shared XML object
            // and part, so edits made through any copy act on the same data. Both checks run
            // before the wrapper is made.
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.CoreProperties, "CoreProperties");

            ImpICoreProperties coreProperties = new ImpICoreProperties(m_packEntry, m_packagePart, m_xmlInstanse);

            return coreProperties;
        }

        /// <summary>
        /// IDocument.DocProperties
        /// </summary>
        public IDocProperties GetDocProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.DocProperties, "DocProperties");

            ImpIDocProperties docProperties = new ImpIDocProperties(m_packEntry, m_packagePart, m_xmlInstanse);

            return docProperties;
        }

        /// <summary>
        /// IDocument.BookretProperties
        /// </summary>
        public IBookletProperties GetBookretProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.BookletProperties, "BookletProperties");

            ImpIBookletProperties bookletProperties = new ImpIBookletProperties(m_packEntry, m_packagePart, m_xmlInstanse);

            return bookletProperties;
        }

        /// <summary>
        /// IDocument.EnvelopeProperties
        /// </summary>
        public IEnvelopeProperties GetEnvelopeProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.EnvelopeProperties, "EnvelopeProperties");

            ImpIEnvelopeProperties envelopeProperties = new ImpIEnvelopeProperties(m_packEntry, m_packagePart, m_xmlInstanse);

            return envelopeProperties;
        }

        /// <summary>
        /// IDocument.コンテンツ
        /// </summary>
        public IContents GetContents()
        {
            // The relationship lookup fills tgtRel on every call. Only its first entry is used as
            // the target part.
            PackageRelationship[] tgtRel = null;
     
            ValidateInstanse();

            // 関係情報検索
            ValidateNull(CheckRelationshipPart(RelationshipType.Contents, out tgtRel), "Contents");

            // There are three outcomes. If nothing is cached and the target part exists, the part
            // is parsed and cached. If a wrapper is already cached, it is returned without
            // reparsing. If neither holds, RPNullObjectException is thrown.
            if (m_cashContents == null &&
                m_packagePart.Package.PartExists((Uri)tgtRel[0].TargetUri) == true)
           {
                m_cashContents = new ImpIContents(m_packEntry, m_packagePart.Package.GetPart(tgtRel[0].TargetUri));
                m_cashContents.ParseXML();
                return m_cashContents;
            }

            // ☆キャッシュ内容の返却
            if (m_cashContents != null)
                return m_cashContents;

            // Reached when nothing is cached and PartExists reports the target part missing.
            throw new RPNullObjectException("Contents");
        }

        /// <summary>
        /// IDocument.カバーグループ
        /// </summary>
        /// <returns></returns>
        public ICoverGroup GetCoverGroup()
        {
            PackageRelationship[] tgtRel = null;

            ValidateInstanse();

            // 関係情報検索
            ValidateNull(CheckRelationshipPart(RelationshipType.CoverGroup, out tgtRel), "CoverGroup");

            // Same caching rule as GetContents, applied to the cover group part.
            if (m_cashCoverGroup == null &&
                m_packagePart.Package.PartExists((Uri)tgtRel[0].TargetUri) == true)
            {
                m_cashCoverGroup = new ImpICoverGroup(m_packEntry, m_packagePart.Package.GetPart(tgtRel[0].TargetUri));
                m_cashCoverGroup.ParseXML();
                return m_cashCoverGroup;
            }

            // ☆キャッシュ内容の返却
            if (m_cashCoverGroup != null)
                return m_cashCoverGroup;

            throw new RPNullObjectException("CoverGroup");
        }

        /// <summary>
        /// IDocument.PDF情報
        /// </summary>
        /// <returns></returns>
        public IPdfInfo GetPdfInfo()
        {
            PackageRelationship[] tgtRel = null;

            ValidateInstanse();

            // 関係情報検索
            ValidateNull(CheckRelationshipPart(RelationshipType.PdfInfo, out tgtRel), "PdfInfo");

            // Same caching rule as GetContents, applied to the PDF information part.
            if (m_cashPdfInfo == null &&
                m_packagePart.Package.PartExists((Uri)tgtRel[0].TargetUri) == true)
            {
                m_cashPdfInfo = new ImpIPdfInfo(m_packEntry, m_packagePart.Package.GetPart(tgtRel[0].TargetUri));
                m_cashPdfInfo.ParseXML();
                return m_cashPdfInfo;
            }

            // ☆キャッシュ内容の返却
            if (m_cashPdfInfo != null)
                return m_cashPdfInfo;

            throw new RPNullObjectException("PdfInfo");
        }

        /// <summary>
        /// IDocument.コンテンツ作成
        /// </summary>
        /// <returns></returns>
        public IContents CreateContents()
        {
            ValidateInstanse();

            RelationshipType toRelShip = RelationshipType.Contents;
            PackageRelationship[] tgtRel = null;

            // A part read from the file is cached only once it is got, so it is got here first.
            // The cached part and its child parts are then removed before a fresh one is made, so
            // the package never holds two parts for this relationship.
            if (m_cashContents == null && CheckRelationshipPart(toRelShip, out tgtRel)
                && m_packagePart.Package.PartExists(tgtRel[0].TargetUri))
            {
                GetContents();
            }
            if (m_cashContents != null)
            {
                // The delete must come before Dispose and before the field is cleared. The
                // DeletePartAndRelationship override only removes the child parts of Contents
                // while m_cashContents is still set.
                DeletePartAndRelationship(toRelShip);
                m_cashContents.Dispose();
                m_cashContents = null;
            }

            // The relationship is made first and its target URI is reused for CreatePart, so the
            // new part is the one the relationship points to. The fixed name "contents.rc" goes to
            // GetPartUri to build that URI.
            PackageRelationship pr = m_packagePart.CreateRelationship(
                PackageHelper.GetPartUri(toRelShip, "contents.rc")
                , TargetMode.Internal
                , PackageHelper.GetRelationshipTypeString(toRelShip));

            var newPart = m_packagePart.Package.CreatePart(pr.TargetUri
                , PackageHelper.GetContentTypeString(ContentType.Contents));

            // The part is new and empty, so the wrapper starts from InitializeXmlInstanse rather
            // than ParseXML. Modified is then called on this document part.
            m_cashContents = new ImpIContents(m_packEntry, newPart);

            m_cashContents.InitializeXmlInstanse();
            Modified();
            return m_cashContents;
        }

        /// <summary>
        /// IDocument.カバーグループ作成
        /// </summary>
        /// <returns></returns>
        public ICoverGroup CreateCoverGroup()
        {
            ValidateInstanse();

            RelationshipType toRelShip = RelationshipType.CoverGroup;
            PackageRelationship[] tgtRel = null;

            // As in CreateContents, a part read from the file is got first so that it is replaced.
            if (m_cashCoverGroup == null && CheckRelationshipPart(toRelShip, out tgtRel)
                && m_packagePart.Package.PartExists(tgtRel[0].TargetUri))
            {
                GetCoverGroup();
            }
            if (m_cashCoverGroup != null)
            {
                // Same order as CreateContents: delete while the cache is still set, then dispose
                // and clear it.
                DeletePartAndRelationship(toRelShip);
                m_cashCoverGroup.Dispose();
                m_cashCoverGroup = null;
            }

            PackageRelationship pr = m_packagePart.CreateRelationship(
                PackageHelper.GetPartUri(toRelShip, "covergroup.cg")
                , TargetMode.Internal
                , PackageHelper.GetRelationshipTypeString(toRelShip));

            var newPart = m_packagePart.Package.CreatePart(pr.TargetUri
                , PackageHelper.GetContentTypeString(ContentType.CoverGroup));

            m_cashCoverGroup = new ImpICoverGroup(m_packEntry, newPart);

            m_cashCoverGroup.InitializeXmlInstanse();
            Modified();
            return m_cashCoverGroup;
        }

        /// <summary>
        /// IDocument.PDF情報作成
        /// </summary>
        /// <returns></returns>
        public IPdfInfo CraetePdfInfo()
        {
            ValidateInstanse();

            RelationshipType toRelShip = RelationshipType.PdfInfo;
            PackageRelationship[] tgtRel = null;

            // As in CreateContents, a part read from the file is got first so that it is replaced.
            if (m_cashPdfInfo == null && CheckRelationshipPart(toRelShip, out tgtRel)
                && m_packagePart.Package.PartExists(tgtRel[0].TargetUri))
            {
                GetPdfInfo();
            }
            if (m_cashPdfInfo != null)
            {
                DeletePartAndRelationship(toRelShip);
                m_cashPdfInfo.Dispose();
                m_cashPdfInfo = null;
            }

            // Same steps as CreateContents, using the name "pdfinfo.pi" and the PdfInfo content
            // type.
            PackageRelationship pr = m_packagePart.CreateRelationship(
                PackageHelper.GetPartUri(toRelShip, "pdfinfo.pi")
                , TargetMode.Internal
                , PackageHelper.GetRelationshipTypeString(toRelShip));

            var newPart = m_packagePart.Package.CreatePart(pr.TargetUri
                , PackageHelper.GetContentTypeString(ContentType.PdfInfo));

            m_cashPdfInfo = new ImpIPdfInfo(m_packEntry, newPart);

            m_cashPdfInfo.InitializeXmlInstanse();
            Modified();
            return m_cashPdfInfo;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// ドキュメントプロパティのTargetAppにアクセスする
        /// </summary>
        public AppType TargetApp
        {
            get
            {
                ValidateInstanse();
                // Read straight from the XML object on each access; no copy is kept.
                return m_xmlInstanse.TargetApp;
            }
            /// <summary>
            /// Internalにし、GalsavoPackageでユーザーがアクセスできないようにする
            /// GalsavoPackage.SetDocument()で設定される。
            /// </summary>
            internal set
            {
                ValidateInstanse();
                m_xmlInstanse.TargetApp = value;
            }
        }

        /// <summary>
        /// ドキュメントプロパティのFileSpecVerにアクセスするプロパティ
        /// </summary>
        public string FileSpecVer
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.FileSpecVer;
            }
            /// <summary>
            /// Internalにし、GalsavoPackageでユーザーがアクセスできないようにする
            /// GalsavoPackage.SetDocumentプロパティで設定される。
            /// </summary>
            internal set
            {
                // Any value set here is replaced with the package's supported version when
                // OnFlushXML runs while the instance is activated.
                ValidateInstanse();
                m_xmlInstanse.FileSpecVer = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// The cached child wrappers are released only while m_blDisp is false. Each field is
        /// cleared after its Dispose so a later pass finds nothing to release, and base.Dispose
        /// runs on every call.
        /// </summary>
        protected override void Dispose(bool blDisp)
        {
            if (m_blDisp == false)
            {
                if (m_cashContents != null)
                {
                    m_cashContents.Dispose();
                    m_cashContents = null;
                }
                if (m_cashCoverGroup != null)
                {
                    m_cashCoverGroup.Dispose();
                    m_cashCoverGroup = null;
                }
                if (m_cashPdfInfo != null)
                {
                    m_cashPdfInfo.Dispose();
                    m_cashPdfInfo = null;
                }
            }

            base.Dispose(blDisp);
        }

        /// <summary>
        /// Before the base step removes the part and relationship of relType, the matching cached
        /// child clears its own child parts. If that child is not cached, only the base step runs.
        /// </summary>
        public override void DeletePartAndRelationship(RelationshipType relType)
        {
            if (relType == RelationshipType.Contents && m_cashContents != null)
            {
                m_cashContents.DeleteAllRelationalPart();
            }
            else if (relType == RelationshipType.CoverGroup && m_cashCoverGroup != null)
            {
                m_cashCoverGroup.DeleteAllRelationalPart();
            }
            else if (relType == RelationshipType.PdfInfo && m_cashPdfInfo != null)
            {
                m_cashPdfInfo.DeleteAllRelationalPart();
            }

            base.DeletePartAndRelationship(relType);
        }
        
        /// <summary>
        /// Each cached child clears its descendants first, and the base method runs after all
        /// three.
        /// </summary>
        public override void DeleteAllRelationalPart()
        {
            if (m_cashContents != null)
            {
                m_cashContents.DeleteAllRelationalPart();
            }
            if (m_cashCoverGroup != null)
            {
                m_cashCoverGroup.DeleteAllRelationalPart();
            }
            if (m_cashPdfInfo != null)
            {
                m_cashPdfInfo.DeleteAllRelationalPart();
            }
            base.DeleteAllRelationalPart();
        }

        protected override void OnFlushXML()
        {
            if (IsInstanseActivated == true)
            {
                // When the XML instance is active, FileSpecVer is overwritten with the version the
                // package supports. A flushed document therefore states that version, whatever
                // value was read or set.
                FileSpecVer = m_packEntry.SuportFileSpecVer;
            }

            // The cached children are committed before the base flush runs, so one flush of the
            // document also covers every child part that was loaded or created.
            if (m_cashContents != null)
            {
                m_cashContents.Commit();
            } 
            if (m_cashCoverGroup != null)
            {
                m_cashCoverGroup.Commit();
            }
            if (m_cashPdfInfo != null)
            {
                m_cashPdfInfo.Commit();
            }

            base.OnFlushXML();
        }

        #endregion
    }
}
