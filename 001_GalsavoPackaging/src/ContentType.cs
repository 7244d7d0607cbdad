namespace Galsavo.Packaging
{
    /// <summary>
    /// Contentフォーマット
    /// </summary>
    internal enum ContentType
    {
        /// <summary>ドキュメント</summary>
        Document,
        /// <summary>コンテンツグループ</summary>
        Contents,
        /// <summary>カバーグループ</summary>
        CoverGroup,
        /// <summary>PdfInfo</summary>
        PdfInfo,
        /// <summary>BMP</summary>
        Bmp,
        /// <summary>JPEG</summary>
        Jpg,
        /// <summary>JPEG</summary>
        Jpeg,
        /// <summary>PNG</summary>
        Png,
        /// <summary>GIF</summary>
        Gif,
        /// <summary>TIF</summary>
        Tiff,
        /// <summary>PDF</summary>
        Pdf
    }
}
