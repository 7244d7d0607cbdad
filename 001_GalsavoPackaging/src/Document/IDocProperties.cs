using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// ドキュメント
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual),
    ComVisible(true),
    GuidAttribute("17554963-8670-4D6D-98C2-B5E54A574C09")]
    public interface IDocProperties
    {
        /// <summary> 表紙部のサイズ </summary>
        PaperSize CoverSize { get; set; }
        /// <summary> PDFの ContentsSizeを取得する </summary>
        PaperSize ContentsSize { get; set; }
        /// <summary> カバ―部トレイを取得する </summary>
        InputTrayType DefaultCoverTray { get; set; }
        /// <summary> コンテンツ部トレイを取得する </summary>
        InputTrayType DefaultContentsTray { get; set; }
        /// <summary> 両面印刷する時はtrue </summary>
        bool IsDuplex { get; set; }
    }
}
