/*
 * Keeps a package file open while all editing goes through a private temporary copy of it. Load
 * copies the chosen file into a new file under the temp folder, opens that copy as a ZipPackage,
 * registers it in PackageStore under a URI unique to the instance, and builds the cached document.
 * CreateDocument builds an empty package in a fresh temp file instead. Save commits the cached
 * document, flushes the package and copies the whole temp file over the target file, which then
 * becomes PackagePath. IsPackageOpened depends only on the temp stream, so Load or CreateDocument
 * must run before the other public members. OnDispose tears all of this down.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Reflection;
using System.IO;
using System.IO.Packaging;

namespace Galsavo.Packaging
{
    /// <summary>
    /// パッケージ
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("GalsavoPackageLib.GalsavoPackage")]
    [ComVisible(true)]
    [Guid("BCD98801-7740-475C-A1D1-0ACC6AED2F61")]
    [ComSourceInterfaces(typeof(IProgressEvent))]
    public class GalsavoPackage : IPackage, IDisposable
    {
        #region --- メンバ変数

        #region --- static 変数

        /// <summary>
        /// サポートバージョン(Min == Max)
        /// </summary>
        private static string m_specVersion = "";

        /// <summary>
        /// TempDir
        /// </summary>
        private static string m_tempDirName = "PackageTemp";

        #endregion

        /// <summary>
        /// Zipパッケージ
        /// </summary>
        private ZipPackage m_zipPackage;

        /// <summary>
        /// PackURI 用 Uri
        /// </summary>
        private Uri m_packStoreUri = new Uri(@"http://mem-package.example/common/2010/12/mem-package+" + Guid.NewGuid().ToString(), UriKind.Absolute);

        /// <summary>
        /// Document
        /// </summary>
        private Uri m_documentUri = PackageHelper.GetPartUri(RelationshipType.Document, "document.rd");

        /// <summary>
        /// Packaheサムネイル
        /// </summary>
        private Uri m_thumbnailUri = PackageHelper.GetPartUri(RelationshipType.PackThumbnail, "packthumb.png");


        /// <summary>
        /// XmlSerializerクラス
        /// </summary>
        private PackageXmlSerializer m_serializer = PackageXmlSerializer.GetInstanse();

        /// <summary>
        /// 一時パッケージパス
        /// </summary>
        private string m_tempPackagePath = null;

        /// <summary>
        /// オープンしてあるパッケージパス
        /// </summary>
        private string m_packagePath;

        /// <summary>
        /// パッケージファイルストリーム
        /// </summary>
        private FileStream m_packFileStream;

        /// <summary>
        /// テンポラリパッケージストリーム
        /// </summary>
        private Stream m_tempPackStream;

        /// <summary>
        /// documentのキャッシュ
        /// </summary>
        private Document.ImpIDocument m_cashDocument;


        /// <summary>
        /// Dispose用変数
        /// </summary>
        private bool m_blDisp;

        #endregion

        #region --- static メソッド

        /// <summary>
        /// static Constructor
        /// </summary>
        /// <remarks>
        /// ・staticコンストラクタ：クラス初回使用時に起動
        /// </remarks>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        static GalsavoPackage()
        {
            //バージョン情報作成
            System.Reflection.Assembly a = System.Reflection.Assembly.GetAssembly(typeof(GalsavoPackage));
            // Reads the spec version from an assembly-level FileSpecVersionAttribute. Without that
            // attribute, m_specVersion keeps its initializer and SuportFileSpecVer returns that
            // value.
            object[] attribute = a.GetCustomAttributes(typeof(FileSpecVersionAttribute), false);
            if ((attribute != null) && (attribute.Length > 0))
            {
                m_specVersion = ((FileSpecVersionAttribute)attribute[0]).Version;
            }
            
            //起動時に発生した不要なテンポラリファイルを削除する
            ClearTempFile();

            //UnhandledException
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        /// <remarks>
        /// ・ファイナライザ：オブジェクトの破棄時に起動
        /// </remarks>
        ~GalsavoPackage()
        {
            // The flag stops a finalizer that runs after Dispose from releasing again. Dispose
            // also calls SuppressFinalize, so this path is normally skipped.
            if (!m_blDisp)
            {
                Dispose(false);
            }
        }


        /// <summary>
        /// 未処理例外ハンドラ
        /// </summary>
        /// <remarks>
        /// 処理は行わない。
        /// </remarks>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        #endregion

        #region --- public メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GalsavoPackage()
        {

        }

        /// <summary>
        /// IDisposable/IPackage メンバ
        /// </summary>
        [ComVisible(false)]
        public void Dispose()
        {
            // Releases the file stream and all package state. SuppressFinalize then keeps the
            // finalizer from repeating the work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable メンバ
        /// </summary>
        [ComVisible(false)]
        protected virtual void Dispose(bool disposing)
        {
            // m_blDisp turns repeated calls into no-ops. The first call closes the package file
            // stream, and OnDispose then releases the document, the store registration, the temp
            // stream and the temp file.
            if (!m_blDisp)
            {
                if (m_packFileStream != null)
                {
                    m_packFileStream.Close();
                    m_packFileStream.Dispose();
                    m_packFileStream = null;
                }

                OnDispose(disposing);
            }
            m_blDisp = true;
        }

        #endregion

        #region --- private メソッド

        /// <summary>
        /// オブジェクトリソースの解除
        /// </summary>
        private void OnDispose(bool disposing)
        {
            // Releases in dependency order. The cached document, which was built on a part of the
            // zip package, goes first. The PackageStore registration follows, then the temp stream
            // the package was opened over. The temp file on disk comes last, because that stream
            // holds it open with FileShare.None.
            if (m_cashDocument != null)
            {
                m_cashDocument.Dispose();
                m_cashDocument = null;
            }

            if (m_zipPackage != null)
            {
                // Removing the registration frees m_packStoreUri, so Load or CreateDocument can
                // register a new package under the same key.
                PackageStore.RemovePackage(m_packStoreUri);
                m_zipPackage = null;
            }

            if (m_tempPackStream != null)
            {
                m_tempPackStream.Dispose();
                m_tempPackStream = null;
            }

            //auto recover delete
            if (File.Exists(m_tempPackagePath))
            {
                // Delete failures are swallowed so that the teardown, and the Load or
                // CreateDocument that called it, can carry on.
                try
                {
                    File.Delete(m_tempPackagePath);
                }
                catch (Exception)
                {
                }
                // Each instance has its own temp path, so this clears only this instance's.
                m_tempPackagePath = null;
            }

            // With the path cleared, the instance has no associated file. Only Load or Save sets
            // it again.
            m_packagePath = null;

            // Also tries to remove the whole temp folder. Any failure there is swallowed inside
            // ClearTempFile.
            ClearTempFile();
        }

        /// <summary>
        /// 形式チェック
        /// </summary>
        /// <remarks>
        /// Relationshipを基に作成
        /// </remarks>
        public bool CheckFormat(ZipPackage package)
        {
            // A package counts as valid when at least one package-level Document relationship
            // points at a part that exists. The first such target becomes m_documentUri as a side
            // effect. A null package, or no match, returns false and leaves m_documentUri
            // unchanged.
            if (package != null)
            {
                //RelationSchipからDocumentを取得
                PackageRelationshipCollection documentRelationships = package.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
                foreach (PackageRelationship rel in documentRelationships)
                {
                    Uri u = rel.TargetUri;
                    if (package.PartExists(u))
                    {
                        m_documentUri = u;
                        return true;
                    }
                }
            }
            //documentが見つからない
            //Partの取得に失敗
            return false;
        }

        #endregion

        #region --- IPackage メンバ

        /// <summary>
        /// 上書き保存
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        [SecurityCritical]
        public void Save(string filePath)
        {
            ValidateOpened();

            // The target folder must exist. The file itself may be new, or it may equal
            // PackagePath, in which case it is overwritten in place.
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(filePath))))
            {
                throw new RPDirectoryNotFoundException(Path.GetDirectoryName(filePath));
            }

            // The old stream was opened with FileShare.None, so it has to be closed before the
            // target is opened. Otherwise saving to the same path could not open the file.
            if (m_packFileStream != null)
            {
                m_packFileStream.Close();
                m_packFileStream.Dispose();
            }

            //OpenしていたPackageファイル領域を上書き
            try
            {
                // FileMode.Create truncates an existing file, so a package shorter than the old
                // file leaves no trailing bytes.
                FileStream packFileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                m_packFileStream = packFileStream; //propertyに変更
            }
            catch (Exception)
            {
                //Packageファイルの復帰
                if (m_packagePath != null)
                {
                    // Reopens the previous package file so the instance keeps holding it
                    // exclusively after the failed open.
                    m_packFileStream = new FileStream(m_packagePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
                // The save stops here, so nothing is copied over the reopened file and the path
                // and IsModified stay as they were.
                throw;
            }

            // A failure inside this block is thrown on to the caller, and IsModified stays true.
            try
            {
                // Progress bands run 0 to 10 for committing the document, 10 to 20 for the flush
                // and 20 to 100 for the file copy.
                OnSaveProgress(0);
                //Docの書き込み
                m_cashDocument.FileSpecVer = SuportFileSpecVer;
                // Commit writes the cached document into its package part. It has to happen before
                // Flush so that the flushed temp file includes it.
                m_cashDocument.Commit();
                OnSaveProgress(10);

                //PackageをFlushしてtempfileを最新化
                m_zipPackage.Flush();
                OnSaveProgress(20);

                //Openしてあるパッケージファイルに書き込み
                long tmpIndex = m_tempPackStream.Position;
                // The temp stream is copied from its start into the freshly truncated target, so
                // the target ends up as a byte copy of the temp package.
                m_tempPackStream.Seek(0, SeekOrigin.Begin);
                m_packFileStream.Seek(0, SeekOrigin.Begin);
                // ProgressCopyStream reports 0 to 100 for the copy, and the mapping 20 + p * 0.8
                // turns that into 20 to 100. For example, half copied gives 20 + 50 * 0.8 = 60.
                m_tempPackStream.ProgressCopyStream(m_packFileStream, (double progress) =>
                {
                    return OnSaveProgress(20 + progress * 0.8);
                });

                //シーク位置を戻しておく
                m_tempPackStream.Seek(tmpIndex, System.IO.SeekOrigin.Begin);

                //Packageファイルコピー後にパス設定しておく
                m_packagePath = filePath;
                //現時点で更新済みのテンポラリパッケージはセーブした
                IsModified = false;
                OnSaveProgress(100);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// ファイルパスよりパッケージを取得
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        [SecurityCritical]
        public void Load(string filePath)
        {
            // Open progress runs 0 to 90 while copying into the temp file and reaches 100 only
            // once the document is built.
            OnOpenProgress(0);

            //指定ファイルチェック
            if (!File.Exists(filePath))
            {
                throw new RPFileNotFoundException(filePath);
            }

            FileStream packFileStream = null;
            ZipPackage zipPackage = null;

            // Plain string equality decides whether the path is the one already open. In that case
            // the stream already held is reused, because it was opened with FileShare.None.
            bool isSameOpendFile = filePath.Equals(m_packagePath);

            //指定ファイルをオープンしてパッケージ形式チェック
            if (!isSameOpendFile)
            {
                try
                {
                    // The candidate file is opened and format-checked on its own first, so a bad
                    // file throws before the current package is torn down.
                    packFileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                    // The check package is disposed at the end of the using block. Only the raw
                    // stream is kept, and it is rewound below for the copy.
                    using (zipPackage = (ZipPackage)Package.Open(packFileStream, FileMode.Open, FileAccess.ReadWrite))
                    {
                        if (!CheckFormat(zipPackage))
                        {
                            throw new System.IO.FileFormatException();
                        }
                    }

                    packFileStream.Seek(0, SeekOrigin.Begin);
                }
                catch (Exception)
                {
                    // On failure only the new stream is closed, and the currently open package is
                    // left intact.
                    if (packFileStream != null)
                    {
                        packFileStream.Close();
                        packFileStream.Dispose();
                        packFileStream = null;
                    }
                    throw;
                }
            }
            else //同一ファイルの場合
            {
                // Rewinds the stream that is already held so the copy below starts at byte zero.
                m_packFileStream.Seek(0, SeekOrigin.Begin);
                packFileStream = m_packFileStream;
            }

            //指定ファイルロードして各データ部を展開
            try
            {
                // From here on the current state is replaced. OnDispose drops the document, store
                // registration, temp stream and temp file. The old file stream is then closed,
                // unless it is the very stream being reused.
                OnDispose(true);
                if (m_packFileStream != null)
                {
                    if (!isSameOpendFile)
                    {
                        m_packFileStream.Close();
                        m_packFileStream.Dispose();
                        m_packFileStream = null;
                    }
                }

                //正常にOpenできた時にパスセットする
                m_packFileStream = packFileStream;
                m_packagePath = filePath;

                // Each Load gets a fresh GUID-named temp file. All edits go into this copy, and
                // the original file is rewritten only by Save.
                m_tempPackagePath = GetPackageTempFileName();
                m_tempPackStream = new FileStream(m_tempPackagePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

                // Copy progress p maps to p * 0.9, so a full copy reports 90. The value 100 comes
                // only after the document is parsed.
                m_packFileStream.ProgressCopyStream(m_tempPackStream, (double progress) =>
                {
                    return OnOpenProgress(progress * 0.9);
                });

                //tempにパッケージの中身をCopy
                m_zipPackage = (ZipPackage)Package.Open(m_tempPackStream, FileMode.Open, FileAccess.ReadWrite);
                // Registering under m_packStoreUri lets pack URIs built on that key resolve to
                // this package.
                PackageStore.AddPackage(m_packStoreUri, m_zipPackage);

                // The format is checked a second time on the temp copy, which also sets
                // m_documentUri for GetDocument.
                if (CheckFormat(m_zipPackage))
                {
                    //Document作成
                    GetDocument();
                }
                else
                {
                    throw new System.IO.FileFormatException();
                }

                IsModified = false;
                OnOpenProgress(100);
            }
            catch (Exception)
            {
                // On failure the package is unregistered and all state torn down, so the instance
                // ends up not opened. The package file is closed too, so it can be opened again.
                PackageStore.RemovePackage(m_packStoreUri);
                OnDispose(true);
                if (m_packFileStream != null)
                {
                    m_packFileStream.Dispose();
                    m_packFileStream = null;
                }
                throw;
            }
        }

        /// <summary>
        /// ドキュメントを取得する
        /// </summary>
        public Document.IDocument GetDocument()
        {
            // Fails unless Load or CreateDocument has run.
            ValidateOpened();

            if (m_zipPackage != null)
            {
                //RelationSchipからDocumentを取得
                PackageRelationshipCollection documentRelationships = m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
                // Unlike CheckFormat, this loop does not stop at the first match. When several
                // Document relationships have existing targets, the last one wins.
                foreach (PackageRelationship rel in documentRelationships)
                {
                    Uri u = rel.TargetUri;
                    if (m_zipPackage.PartExists(u))
                    {
                        m_documentUri = u;
                    }
                }
            }

            // The document is built and parsed only once per opened package, and later calls
            // return the cached object. With no cache and a missing part, the result is null.
            if (m_cashDocument == null && m_zipPackage.PartExists(m_documentUri))
            {
                m_cashDocument = new Document.ImpIDocument(this, m_zipPackage.GetPart(m_documentUri));

                //Documentコンテンツのデータ分析
                m_cashDocument.ParseXML();
            }

            return m_cashDocument;
        }

        /// <summary>
        /// ドキュメントを生成する
        /// </summary>
        /// <param name="appType">botlletApp / EnevelopeApp の指定</param>
        public Document.IDocument CreateDocument(AppType appType)
        {
            //作業用パッケージでの作成を行う
            OnDispose(true);

            // Any failure below tears the partly built state down again and rethrows, which leaves
            // the instance not opened.
            try
            {
                // The file stream is closed as well, so the new document has no file until Save
                // gives it a path.
                if (m_packFileStream != null)
                {
                    m_packFileStream.Dispose();
                    m_packFileStream = null;
                }
                m_tempPackagePath = GetPackageTempFileName();
                m_tempPackStream = new FileStream(m_tempPackagePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

                // FileMode.Create starts an empty package over the fresh temp file.
                m_zipPackage = (ZipPackage)Package.Open(m_tempPackStream, FileMode.Create, FileAccess.ReadWrite);
                PackageStore.AddPackage(m_packStoreUri, m_zipPackage);

                //Document
                m_zipPackage.CreateRelationship(m_documentUri, TargetMode.Internal, PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
                // Both the relationship and the part use m_documentUri, so a later CheckFormat or
                // GetDocument finds this part.
                PackagePart part = m_zipPackage.CreatePart(m_documentUri, PackageHelper.GetContentTypeString(ContentType.Document));

                //初期データ構築、package保存時にレコード生成する
                m_cashDocument = new Document.ImpIDocument(this, part);
                m_cashDocument.InitializeXmlInstanse();
                m_cashDocument.TargetApp = appType;

                m_cashDocument.FileSpecVer = SuportFileSpecVer; //最後にバージョン入力!!!重要!!!

                // IsModified starts true, because the new document exists only in the temp package
                // until it is saved.
                IsModified = true;
            }
            catch (Exception)
            {
                OnDispose(true);
                throw;
            }

            return m_cashDocument;
        }

        /// <summary>
        /// サムネイル画像取得
        /// </summary>
        /// <param name="outputPath">サムネイル画像の出力パス</param>
        public void GetThumbnail(string outputPath)
        {
            ValidateOpened();

            //指定ディレクトリチェック
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(outputPath))))
            {
                throw new RPDirectoryNotFoundException(Path.GetDirectoryName(outputPath));
            }

            //現状でPackThumbnailは１つだけの保存のため最初の1つを取得
            Uri packThumbnailUri = null;
            PackageRelationshipCollection thumbnailRelation = m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail));
            foreach (PackageRelationship pr in thumbnailRelation)
            {
                packThumbnailUri = pr.TargetUri;
                break;
            }
            PackagePart packThumbnailPart = null;

            // A missing relationship or part ends in ApplicationException. The output file is
            // created only after this check, so nothing is written on failure.
            if ((packThumbnailUri == null) || ((packThumbnailPart = m_zipPackage.GetPart(packThumbnailUri)) == null))
            {
                throw new ApplicationException();
            }

            // FileMode.Create overwrites an existing output file.
            using (FileStream fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
            using (Stream s = packThumbnailPart.GetStream())
            {
                s.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// サムネイル画像作成
        /// </summary>
        /// <param name="inputPath">サムネイル画像の入力パス</param>
        public void SetThumbnail(string inputPath)
        {
            ValidateOpened();

            //指定ファイルチェック
            if (!File.Exists(inputPath))
            {
                throw new RPFileNotFoundException(inputPath);
            }

            //現状でPackThumbnailは１つだけの保存のため, 既存の画像を消去しておく
            PackageRelationshipCollection thumbnailRelation = m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail));
            // Relationship ids are collected and deleted after the loop, because deleting them
            // while enumerating the relationship collection would change it mid-loop.
            List<string> exRels = new List<string>();
            foreach (PackageRelationship pr in thumbnailRelation)
            {
                m_zipPackage.DeletePart(pr.TargetUri);
                exRels.Add(pr.Id);
            }
            foreach (string id in exRels)
            {
                m_zipPackage.DeleteRelationship(id);
            }

            string ext = Path.GetExtension(inputPath);
            // The part name is a new GUID plus the input's extension; for example, an input ending
            // in .png gives a name of the form guid.png. The same extension picks the part's
            // content type.
            string newPthThumbnailName = Guid.NewGuid().ToString() + ext;
            Uri pathThumbnailUri = PackageHelper.GetPartUri(RelationshipType.PackThumbnail, newPthThumbnailName);
            m_zipPackage.CreateRelationship(pathThumbnailUri, TargetMode.Internal, PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail));
            PackagePart pathThumbnailPart = m_zipPackage.CreatePart(pathThumbnailUri, PackageHelper.GetContentTypeStringFromExt(ext));
            using (FileStream inFileStrem = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
            using (Stream outStream = pathThumbnailPart.GetStream(FileMode.Open, FileAccess.Write))
            {
                inFileStrem.CopyTo(outStream);
                // IsModified is set only once the image bytes have been copied in.
                IsModified = true;
            }
        }

        #endregion

        #region --- プロパティ
        /// <summary> パッケージファイルパス(開かれていない場合はnull) </summary>
        public string PackagePath { get { return m_packagePath; } }

        /// <summary>パッケージファイルがオープンされているかどうか</summary>
        public bool IsPackageOpened
        {
            get
            {
                // The instance counts as open when a temp package stream exists. Load and
                // CreateDocument set that stream and OnDispose clears it, so after CreateDocument
                // this is true while PackagePath is still null.
                return m_tempPackStream == null ? false : true;
            }
        }

        /// <summary> パッケージが変更されているか否か </summary>
        /// <remarks>
        /// ドキュメントの変更時とファイルの上書き保存時に変更排他対象
        /// </remarks>
        public bool IsModified { get; internal set; }

        /// <summary> サポートファイルフォーマットバージョン </summary>
        public string SuportFileSpecVer { get { return m_specVersion; } }

        #endregion

        #region --- helper メソッド

        /// <summary>
        /// OPEN状態を検証
        /// </summary>
        private void ValidateOpened()
        {
            if (!IsPackageOpened)
            {
                throw new RPNotOpenedException();
            }
        }

        /// <summary>
        /// パッケージファイル用のテンポラリファイル名生成
        /// </summary>
        /// <returns></returns>
        private static string GetPackageTempFileName()
        {
            // Path.GetTempPath ends with a separator, so appending the folder name gives a
            // subfolder of the temp folder. It is created on demand, since ClearTempFile may have
            // removed it.
            if (!Directory.Exists(Path.GetTempPath() + m_tempDirName))
            {
                Directory.CreateDirectory(Path.GetTempPath() + m_tempDirName);
            }

            // The result has the form temp folder, then PackageTemp, then a new GUID with .temp
            // appended. The GUID keeps names unique across calls and instances.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}{1}\{2}.temp", Path.GetTempPath(), m_tempDirName, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// TempFileの削除
        /// </summary>
        private static void ClearTempFile()
        {
            // Deletes the whole folder recursively. Any failure, such as a file still held open,
            // is swallowed so that cleanup never stops the caller.
            try
            {
                if (Directory.Exists(Path.GetTempPath() + m_tempDirName))
                {
                    Directory.Delete(Path.GetTempPath() + m_tempDirName, true);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region --- Progress メソッド

        [SecurityCritical]
        internal ulong OnOpenProgress(double parsentage)
        {
            // Forwards to the native helper and passes its return value back, though
            // ProgressCopyStream ignores that value.
            return _OpenProgress(parsentage);
        }

        [SecurityCritical]
        internal ulong OnSaveProgress(double parsentage)
        {
            return _SaveProgress(parsentage);
        }

        /// <summary>
        /// Both progress entry points are resolved from the native helper library on their first
        /// call. If it cannot be loaded, Load and Save fail at their first progress report.
        /// </summary>
        [DllImport(@"ral_bbtGalsavoPackageHelper.dll")]
        internal extern static ulong _OpenProgress(double parsentage);

        [DllImport(@"ral_bbtGalsavoPackageHelper.dll")]
        internal extern static ulong _SaveProgress(double parsentage);

        #endregion

    }
}
