using System;
using System.IO.Packaging;
using System.Xml.Serialization;
using System.Windows;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Pdf
{
    /// <summary>
    /// 拡大 / 縮小の方法
    /// </summary>
    [ComVisible(true)]
    [Guid("C2E26186-F8CC-4113-94A3-36CE5CAA8585")]
    public enum ScalingType
    {
        /// <summary>
        /// Zero is the default, so a page reference whose scaling was never set uses AutoScale for
        /// both enlarging and reducing.
        /// </summary>
        AutoScale = 0,
        Center = 1
    }

    /// <summary>
    /// Pdf データの Interface を提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("455E817B-273B-494A-833E-05435C29623B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdf
    {
        /// <summary>
        /// サムネイル画像の書き出し
        /// </summary>
        void GetThumbnail([MarshalAs(UnmanagedType.LPWStr)] string outputPath);

        /// <summary>
        /// サムネイル画像の読み込み
        /// </summary>
        void SetThumbnail([MarshalAs(UnmanagedType.LPWStr)] string inputPath);

        /// <summary>
        /// Pdf ファイルの書き出し
        /// </summary>
        void GetPdfData([MarshalAs(UnmanagedType.LPWStr)] string outputPath);

        /// <summary>
        /// Pdf ファイルの読み込み
        /// </summary>
        void SetPdfData([MarshalAs(UnmanagedType.LPWStr)] string inputPath);

        /// <summary>
        /// 参照名
        /// </summary>
        string Name
        {
            // Name has only a getter, so the reference name can be set only through
            // IPdfInfo.CreatePdf.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }

        /// <summary>
        /// タイトル
        /// </summary>
        string Title
        {
            // Title is the only string on IPdf that callers may also set; both directions are
            // marshalled as null-terminated wide strings.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }

        /// <summary>
        /// ページ数
        /// </summary>
        int PageCount { get; set; }

        /// <summary>
        /// ハッシュ値
        /// </summary>
        string HashValue
        {
            // HashValue is read-only here; IPdfInfo.GetPdfFromHashValue looks a PDF up by this
            // value.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }
    }

    /// <summary>
    /// Pdf Information の Interface を提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("4D11CBB5-B7AA-4248-9E7E-DAABA0248E09")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdfInfo
    {
        /// <summary>
        /// 参照名から Pdf を取得する
        /// </summary>
        IPdf GetPdf([MarshalAs(UnmanagedType.LPWStr)] string refName);

        /// <summary>
        /// 番号から Pdf を取得する
        /// </summary>
        IPdf GetPdfFromIndex(int index);

        /// <summary>
        /// Pdf を作成する
        /// </summary>
        IPdf CreatePdf([MarshalAs(UnmanagedType.LPWStr)] string refName, [MarshalAs(UnmanagedType.LPWStr)] string pdfPath, [MarshalAs(UnmanagedType.LPWStr)] string thumbPath);

        /// <summary>
        /// Pdf を削除する
        /// </summary>
        void DeletePdf([MarshalAs(UnmanagedType.LPWStr)] string refName);

        /// <summary>
        /// Pdf の個数
        /// </summary>
        int PdfCount { get; }

        /// <summary>
        /// ハッシュ値から Pdf を取得する
        /// </summary>
        IPdf GetPdfFromHashValue([MarshalAs(UnmanagedType.LPWStr)] string hashValue);
    }

    /// <summary>
    /// Pdf ページ参照の Interface を提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("375875FF-3A48-4C1E-99EE-8DD6EC344D2A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdfRef
    {
        /// <summary>
        /// 参照する Pdf
        /// </summary>
        IPdf Ref { get; set; }

        /// <summary>
        /// 参照するページ番号
        /// </summary>
        UInt16 PageNum { get; set; }

        /// <summary>
        /// ページの回転角度
        /// </summary>
        double PageAngle { get; set; }

        /// <summary>
        /// 所属Regionを指定
        /// </summary>
        RegionType TargetRegion { get; set; }

        /// <summary>
        /// 縦方向の位置
        /// </summary>
        VAlignType VerticalAlign { get; set; }

        /// <summary>
        /// 横方向の位置
        /// </summary>
        HAlignType HorizontalAlign { get; set; }

        /// <summary>
        /// 拡大時の方法
        /// </summary>
        ScalingType EnlargeScaling { get; set; }

        /// <summary>
        /// 縮小時の方法
        /// </summary>
        ScalingType ReduceScaling { get; set; }
    }

    /// <summary>
    /// Pdf ページ参照のリスト
    /// </summary>
    [ComVisible(true)]
    [Guid("390A0FDC-1963-40A4-8F2B-0C34A40E5934")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReference
    {
        /// <summary>
        /// 番号からページ参照を取得する
        /// </summary>
        IPdfRef GetPdfRef(int index);

        /// <summary>
        /// ページ参照を追加する
        /// </summary>
        IPdfRef AddPdfRef(IPdf pdf, UInt16 page, double rotation);

        /// <summary>
        /// ページ参照を削除する
        /// </summary>
        void DeletePdfRef(int index);

        /// <summary>
        /// すべてのページ参照を削除する
        /// </summary>
        void DeleteAllPdfRef();

        /// <summary>
        /// ページ参照の番号を検索する
        /// </summary>
        int IndexOfPdfRef(IPdfRef pdfRef);

        /// <summary>
        /// ページ参照の個数
        /// </summary>
        int PdfRefCount { get; }
    }
}
