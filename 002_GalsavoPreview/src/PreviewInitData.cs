/*
 * Collects what the preview needs to know about a booklet (binding, paper sizes, spine and page
 * count) and fills it from a package document's document and booklet properties.
 */
using System.Windows;
using Galsavo.Packaging.Document;

namespace Galsavo.Preview
{
    /// <summary>
    /// プレビューする冊子の情報。サイズは 1/96 インチ単位
    /// </summary>
    public class PreviewInitData
    {
        /// <summary>綴じ位置</summary>
        public BindingType Binding { get; set; }

        /// <summary>本文の用紙サイズ</summary>
        public Size ContentsSize { get; set; }

        /// <summary>表紙の用紙サイズ(空の場合は本文 2 ページと背幅から求める)</summary>
        public Size CoverSize { get; set; }

        /// <summary>背幅</summary>
        public double SpineWidth { get; set; }

        /// <summary>両面印刷か</summary>
        public bool IsDuplex { get; set; }

        /// <summary>出力ページ数</summary>
        public int PageCount { get; set; }

        /// <summary>
        /// パッケージのドキュメントから作成する
        /// </summary>
        public static PreviewInitData FromDocument(IDocument document)
        {
            // Both property sets are read once, and each paper size becomes a WPF Size built from
            // its width and height.
            IDocProperties docProperties = document.GetDocProperties();
            IBookletProperties bookletProperties = document.GetBookretProperties();
            PaperSize contents = docProperties.ContentsSize;
            PaperSize cover = docProperties.CoverSize;
            // The cover size is copied even when it is empty; the paginator derives a cover size
            // whenever either side is not positive, and PageCount is counted for the document's
            // own duplex setting.
            return new PreviewInitData()
            {
                Binding = bookletProperties.BindingPosition,
                ContentsSize = new Size(contents.PaperWidth, contents.PaperHeight),
                CoverSize = new Size(cover.PaperWidth, cover.PaperHeight),
                SpineWidth = bookletProperties.SpineLength,
                IsDuplex = docProperties.IsDuplex,
                PageCount = document.GetContents().GetOutputPageCount(docProperties.IsDuplex),
            };
        }
    }
}
