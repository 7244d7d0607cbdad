using System.Runtime.InteropServices;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Cover;
using Galsavo.Packaging.Document;
using Galsavo.Packaging.Pdf;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// ドキュメント
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual),
    ComVisible(true),
    GuidAttribute("EA90B83F-F3CC-46A5-9D12-FAFB5371B911")]
    public interface IDocument
    {
        /// <summary>GALSAVO PDFを取得する</summary>
        IPdfInfo GetPdfInfo();

        /// <summary>ドキュメントの内容を取得する</summary>
        IContents GetContents();

        /// <summary>表紙グループを取得する</summary>
        ICoverGroup GetCoverGroup();

        /// <summary>コアプロパティを取得する</summary>
        ICoreProperties GetCoreProperties();

        /// <summary>Document属性を取得する</summary>
        IDocProperties GetDocProperties();

        /// <summary>アプリケーション固有プロパティを取得する</summary>
        void GetApplicationProperties();
    }
}
