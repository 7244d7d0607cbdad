using System;
using System.Windows;
using Galsavo.Preview.Imaging;

namespace Galsavo.Preview
{
    /// <summary>
    /// 冊子のプレビューダイアログ
    /// </summary>
    /// <remarks>
    /// A host sets InitData (and, if it likes, ImageScale and UserFileMappedImage) and shows the
    /// dialog. Pages are rendered through PageDraw, the host's native renderer.
    /// </remarks>
    public partial class BookletPreviewDialog : Window
    {
        private static double s_imageScale = 1.0;

        /// <summary>
        /// ページ画像の描画倍率。0 以下の値は無視する
        /// </summary>
        public static double ImageScale
        {
            get { return s_imageScale; }
            set
            {
                if (value > 0)
                {
                    s_imageScale = value;
                }
            }
        }

        /// <summary>
        /// ページ画像をファイルマップで表示するか
        /// </summary>
        public static bool UserFileMappedImage { get; set; }

        /// <summary>
        /// プレビューする冊子の情報
        /// </summary>
        public static PreviewInitData InitData { get; set; }

        private BookletImageStore m_imageStore;

        public BookletPreviewDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PdfDocumentPaginator paginator = new PdfDocumentPaginator(new PageDraw(), InitData);
            m_imageStore = new BookletImageStore(paginator);
            m_imageStore.AllPageCacheAsync();
            booklet.ImageStore = m_imageStore;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (m_imageStore != null)
            {
                m_imageStore.Dispose();
                m_imageStore = null;
            }
            TempFileHelper.ClearTemp();
        }

        private void HeadButton_Click(object sender, RoutedEventArgs e)
        {
            booklet.MoveHead();
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            booklet.PreviousPage();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            booklet.NextPage();
        }

        private void TailButton_Click(object sender, RoutedEventArgs e)
        {
            booklet.MoveTail();
        }

        /// <summary>
        /// The button is enabled only while the box holds a page number from 1 to the count.
        /// </summary>
        private void GoButton_Click(object sender, RoutedEventArgs e)
        {
            booklet.MovePage(int.Parse(pageNumberBox.Text));
        }
    }
}
