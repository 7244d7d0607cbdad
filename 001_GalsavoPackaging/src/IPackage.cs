/*
 * Declares the COM-visible dual interface of a package: opening and saving a file, getting or
 * creating its document, reading and replacing the package thumbnail, and state queries. In
 * GalsavoPackage, Save, GetDocument and both thumbnail calls throw RPNotOpenedException until Load
 * or CreateDocument has run. Every string parameter is marshaled as LPWStr.
 */
using Galsavo.Packaging.Document;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 包み方処理群
    /// </summary>
    [Guid("1128A482-1B5E-44F5-A7D5-0A6C8524CA07")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPackage
    {
        //open/create

        /// <summary>ファイルを上書き保存する</summary>
        void Save([MarshalAs(UnmanagedType.LPWStr)]string filePath);

        /// <summary>ファイルを開く</summary>
        void Load([MarshalAs(UnmanagedType.LPWStr)]string filePath);

        /// <summary>ドキュメントを取得する</summary>
        IDocument GetDocument();

        /// <summary>ドキュメントを生成する</summary>
        IDocument CreateDocument(AppType apptype);

        //thumpnail
        /// <summary>packageサムネイル画像をファイルに書き出す</summary>
        void GetThumbnail([MarshalAs(UnmanagedType.LPWStr)]string outputPath);

        /// <summary>packageサムネイル画像を指定ファイルから設定する</summary>
        void SetThumbnail([MarshalAs(UnmanagedType.LPWStr)]string inputPath);

        /// <summary>パッケージファイルパス（読み取り専用）</summary>
        string PackagePath
        {
            // Returned as a null-terminated UTF-16 pointer rather than the default BSTR, the same
            // as SuportFileSpecVer below.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }

        /// <summary>パッケージファイルが開かれているかどうか（読み取り専用）</summary>
        /// <value>
        /// オープンされている場合<c>true</c>
        /// オープンされてない場合<c>false</c>
        /// </value>
        bool IsPackageOpened { get; }

        /// <summary>変更されているかどうか</summary>
        bool IsModified { get; }

        /// <summary>サポートファイルフォーマットバージョン</summary>
        string SuportFileSpecVer
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }
    }
}
