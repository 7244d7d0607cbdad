namespace Galsavo.Packaging
{
    /// <summary>
    /// Relationshipの種類
    /// </summary>
    internal enum RelationshipType
    {
        /// <summary>ドキュメント</summary>
        Document,
        /// <summary>パッケージサムネイル</summary>
        PackThumbnail,
        /// <summary>コンテンツグループ</summary>
        Contents,
        /// <summary>カバーグループ</summary>
        CoverGroup,
        /// <summary>PdfInfo</summary>
        PdfInfo,
        /// <summary>PDF</summary>
        Pdf,
        /// <summary>PDFサムネイル</summary>
        Pdfthumb,
        /// <summary>画像</summary>
        Image
    }
}
