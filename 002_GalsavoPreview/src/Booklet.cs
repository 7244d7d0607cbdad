/*
 * Shows a booklet preview built from three named parts that InitializeComponent creates: a
 * sheet-by-sheet contents view, a flat cover view and a 3D cover view. Setting ImageStore sizes
 * the contents and cover views from the store's page and cover sizes, converted to millimetres,
 * and turns both views 90 degrees for top binding. ViewMode decides which view the navigation
 * methods act on. Its change callback keeps contentsPreview.CurrentSheetIndex at -1 while the
 * cover is shown. NextPage and PreviousPage treat the cover as the stop between the last and first
 * sheet, so stepping past either end shows the cover and stepping again wraps to the other end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galsavo.Packaging.Document;
using Galsavo.Preview.Imaging;
using Galsavo.Preview.ContentsView;
using Galsavo.Preview.CoverView;

namespace Galsavo.Preview
{
    /// <summary>
    /// Booklet
    /// </summary>
    public partial class Booklet : ContentControl
    {
        #region DependencyProperty

        /// <summary>
        /// ImageStore
        /// </summary>
        public static readonly DependencyProperty ImageStoreProperty = DependencyProperty.Register("ImageStore", typeof(BookletImageStore), typeof(Booklet), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(ImageStorePropertyChangedCallback)));
        /// <summary>
        /// Two-way by default, so a plain binding writes a store set here back to its source; each
        /// new non-null store re-sizes the preview parts through the callback below.
        /// </summary>
        public BookletImageStore ImageStore
        {
            get { return (BookletImageStore)GetValue(ImageStoreProperty); }
            set { SetValue(ImageStoreProperty, value); }
        }
        /// <summary>
        /// Runs on each change of ImageStore. A null new value leaves the previews as they were;
        /// otherwise the cover content is replaced and every size below is recomputed from scratch.
        /// </summary>
        private static void ImageStorePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Booklet booklet = obj as Booklet;
            BookletImageStore store = args.NewValue as BookletImageStore;
            if (store != null)
            {
                Size contentsSize = store.ContentsSize;
                Size coverSize = store.CoverSize;
                BindingType bindType = store.Binding;
                // ImageScale is a static on the dialog, so every size here uses that one scale
                // rather than a value carried by the store.
                double imageScale = BookletPreviewDialog.ImageScale;
                double spineWidth = store.SpineWidth / imageScale;

                // These zero starting values are all overwritten by one of the branches below;
                // coverAngle stays 0 only for side binding.
                double contentsWidth = 0.0;
                double contentsHeight = 0.0;
                double coverWidth = 0.0;
                double coverHeight = 0.0;
                double cover2ContentsOffset = 0.0;
                double coverAngle = 0.0;

                // 表紙描画
                booklet.coverPreview.Content = store.GetFrontCover();

                // 横閉じの場合
                if (bindType != BindingType.Top)
                {
                    // Each size is divided by the image scale and multiplied by 25.4/96, turning
                    // 96-per-inch device-independent units into millimetres; the contents width is
                    // doubled for a two-page spread. Example: width 960 at scale 2 gives
                    // 960*2/2*25.4/96 = 254.
                    contentsWidth = contentsSize.Width * 2 / imageScale * 25.4 / 96.0;
                    contentsHeight = contentsSize.Height / imageScale * 25.4 / 96.0;
                    coverWidth = (coverSize.Width / imageScale * 25.4 / 96.0);
                    coverHeight = (coverSize.Height / imageScale * 25.4 / 96.0);
                }
                else
                {
                    // Top binding swaps width and height for both contents and cover, doubling the
                    // contents height instead of its width; the views are then turned 90 degrees
                    // further down.
                    contentsWidth = contentsSize.Height * 2 / imageScale * 25.4 / 96.0;
                    contentsHeight = contentsSize.Width / imageScale * 25.4 / 96.0;
                    coverWidth = (coverSize.Height / imageScale * 25.4 / 96.0);
                    coverHeight = (coverSize.Width / imageScale * 25.4 / 96.0);
                    coverAngle = 90;
                }

                // center position offset
                cover2ContentsOffset = (coverWidth - contentsWidth) / imageScale;

                // preview size
                booklet.contentsPreview.Margin = new Thickness(cover2ContentsOffset, 0, 0, 0);
                // The offset and the sizes are divided by the scale once more when applied.
                // Example: cover 260, contents 254 and scale 2 give a left margin of (260-254)/2 =
                // 3 and a contents width of 127.
                booklet.contentsPreview.Width = contentsWidth / imageScale;
                booklet.contentsPreview.Height = contentsHeight / imageScale;
                // Both views get the same spine length: the store's spine width over the scale,
                // converted to millimetres.
                booklet.contentsPreview.SpineLength = spineWidth * 25.4 / 96.0;
                booklet.coverPreview.Width = coverWidth / imageScale;
                booklet.coverPreview.Height = coverHeight / imageScale;
                // The cover view's CoverWidth comes from the contents spread width, not from the
                // cover width.
                booklet.coverPreview.CoverWidth = contentsWidth / imageScale;
                booklet.coverPreview.SpineLength = spineWidth * 25.4 / 96.0;

                // 回転
                if (coverAngle != 0)
                {
                    // The rotation centre comes from each view's RenderSize as of the last layout
                    // pass; as a LayoutTransform, the turn is taken into account when the views
                    // are measured and arranged.
                    Size preSize = booklet.contentsPreview.RenderSize;
                    booklet.contentsPreview.LayoutTransform = new RotateTransform(coverAngle, preSize.Width / 2, preSize.Height / 2);
                    preSize = booklet.coverPreview.RenderSize;
                    booklet.coverPreview.LayoutTransform = new RotateTransform(coverAngle, preSize.Width / 2, preSize.Height / 2);
                }
                else
                {
                    // A side-bound store takes off the turn left by an earlier top-bound one.
                    booklet.contentsPreview.LayoutTransform = null;
                    booklet.coverPreview.LayoutTransform = null;
                }
            }
        }

        /// <summary>
        /// PageNum
        /// </summary>
        public static readonly DependencyProperty PageNumProperty = DependencyProperty.Register("PageNum", typeof(int?), typeof(Booklet), new FrameworkPropertyMetadata(1,
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(PageNumPropertyChangedCallback)));
        /// <summary>
        /// Two-way by default, with a default of 1; MovePage writes the requested page number here.
        /// </summary>
        public int? PageNum
        {
            get { return (int?)GetValue(PageNumProperty); }
            set { SetValue(PageNumProperty, value); }
        }
        private static void PageNumPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// ViewMode
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ViewMode), typeof(Booklet), new FrameworkPropertyMetadata(ViewMode.Contents,
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(ViewModePropertyChangedCallback)));
        /// <summary>
        /// Defaults to Contents; the navigation methods below switch on this value and set it when
        /// moving between sheets and cover.
        /// </summary>
        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }
        /// <summary>
        /// While the cover is shown, no inner sheet is current. A move back to Contents with no
        /// current sheet, such as from the dialog's view-mode box, opens the first sheet.
        /// </summary>
        private static void ViewModePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // 製本後
            if ((ViewMode)args.NewValue == ViewMode.Cover)
            {
                ((Booklet)obj).contentsPreview.CurrentSheetIndex = -1;
            }
            else if ((ViewMode)args.NewValue == ViewMode.Contents && ((Booklet)obj).contentsPreview.CurrentSheetIndex == -1)
            {
                ((Booklet)obj).contentsPreview.CurrentSheetIndex = 0;
            }
        }

        /// <summary>
        /// IsHeadPage
        /// </summary>
        public static readonly DependencyProperty IsHeadPageProperty = DependencyProperty.Register("IsHeadPage", typeof(bool), typeof(Booklet), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(IsHeadPagePropertyChangedCallback)));
        /// <summary>
        /// Registered to affect rendering only, not measure, unlike ImageStore, PageNum and
        /// ViewMode; defaults to false and binds two-way by default.
        /// </summary>
        public bool IsHeadPage
        {
            get { return (bool)GetValue(IsHeadPageProperty); }
            set { SetValue(IsHeadPageProperty, value); }
        }
        private static void IsHeadPagePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// IsTailPage
        /// </summary>
        public static readonly DependencyProperty IsTailPageProperty = DependencyProperty.Register("IsTailPage", typeof(bool), typeof(Booklet), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(IsTailPagePropertyChangedCallback)));
        /// <summary>
        /// Registered the same way as IsHeadPage: false by default, two-way by default, affecting
        /// rendering only.
        /// </summary>
        public bool IsTailPage
        {
            get { return (bool)GetValue(IsTailPageProperty); }
            set { SetValue(IsTailPageProperty, value); }
        }
        private static void IsTailPagePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        #endregion

        #region Constructor

        public Booklet()
        {
            // Creates contentsPreview, coverPreview and coverPreview3D, the named parts that the
            // callbacks and navigation methods work on.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// 次ページへ
        /// </summary>
        public void NextPage()
        {
            // In Contents, the last sheet leads to the cover instead of a page turn. Otherwise
            // AnimateToNextPage gets the top-binding flag and 600. This reads ImageStore.Binding,
            // so a store must be set before paging forward through contents.
            switch (ViewMode)
            {
                case ViewMode.Contents:
                    if (contentsPreview.IsLastSheet)
                    {
                        ViewMode = ViewMode.Cover;
                        return;
                    }
                    contentsPreview.AnimateToNextPage(this.ImageStore.Binding == BindingType.Top, 600);
                    break;
                case ViewMode.Cover:
                    // Setting Contents first lets the ViewMode callback lift the index from -1 to
                    // 0; the next line sets 0 explicitly as well.
                    ViewMode = ViewMode.Contents;
                    contentsPreview.CurrentSheetIndex = 0;
                    break;
                case ViewMode.Cover3D:
                    // In the 3D view, next and previous only move the camera; head and tail do
                    // nothing there.
                    coverPreview3D.MoveCameraToLeft();
                    break;
            }
        }

        /// <summary>
        /// 前ページへ
        /// </summary>
        public void PreviousPage()
        {
            switch (ViewMode)
            {
                case ViewMode.Contents:
                    // On the first sheet, stepping back shows the cover, mirroring NextPage on the
                    // last sheet.
                    if (contentsPreview.CurrentSheetIndex == 0)
                    {
                        ViewMode = ViewMode.Cover;
                        return;
                    }
                    contentsPreview.AnimateToPreviousPage(this.ImageStore.Binding == BindingType.Top, 600);
                    break;
                case ViewMode.Cover:
                    // The ViewMode callback sets sheet 0 first; the next line overwrites it with
                    // the last sheet, so going back from the cover wraps to the end.
                    ViewMode = ViewMode.Contents;
                    contentsPreview.CurrentSheetIndex = contentsPreview.LastSheetIndex;
                    break;
                case ViewMode.Cover3D:
                    coverPreview3D.MoveCameraToRight();
                    break;
            }
        }

        /// <summary>
        /// ヘッドページに移動
        /// </summary>
        public void MoveHead()
        {
            switch (ViewMode)
            {
                case ViewMode.Contents:
                    // Already on the last sheet, the index jumps straight to 0 without calling
                    // contentsPreview.MoveHead; from any other sheet that method does the move.
                    if (contentsPreview.CurrentSheetIndex == contentsPreview.LastSheetIndex)
                    {
                        contentsPreview.CurrentSheetIndex = 0;
                        return;
                    }
                    contentsPreview.MoveHead();
                    break;
                case ViewMode.Cover:
                    ViewMode = ViewMode.Contents;
                    contentsPreview.CurrentSheetIndex = 0;
                    break;
                case ViewMode.Cover3D:
                    break;
            }
        }

        /// <summary>
        /// テイルページに移動
        /// </summary>
        public void MoveTail()
        {
            switch (ViewMode)
            {
                case ViewMode.Contents:
                    // Already on the first sheet, the index jumps straight to the last one; from
                    // any other sheet contentsPreview.MoveTail does the move.
                    if (contentsPreview.CurrentSheetIndex == 0)
                    {
                        contentsPreview.CurrentSheetIndex = contentsPreview.LastSheetIndex;
                        return;
                    }
                    contentsPreview.MoveTail();
                    break;
                case ViewMode.Cover:
                    ViewMode = ViewMode.Contents;
                    contentsPreview.CurrentSheetIndex = contentsPreview.LastSheetIndex;
                    break;
                case ViewMode.Cover3D:
                    break;
            }
        }

        /// <summary>
        /// 指定ページに移動
        /// </summary>
        public void MovePage(int pageNum)
        {
            switch (ViewMode)
            {
                // In Contents only PageNum is written; this class's PageNum callback takes no
                // action on the new value.
                case ViewMode.Contents:
                    PageNum = pageNum;
                    break;
                case ViewMode.Cover:
                    // From the cover, the binding is read from BookletPreviewDialog.InitData
                    // rather than ImageStore: right binding goes to the last sheet, and the other
                    // bindings go to the first. Either call already switches to Contents, so
                    // setting ViewMode again below is no change and raises no callback.
                    if (BookletPreviewDialog.InitData.Binding == BindingType.Right)
                    {
                        MoveTail();
                    }
                    else
                    {
                        MoveHead();
                    }
                    ViewMode = ViewMode.Contents;
                    PageNum = pageNum;
                    break;
                case ViewMode.Cover3D:
                    break;
            }
        }

        #endregion
    }
}
