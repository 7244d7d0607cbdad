/*
 * Renders booklet covers and contents pages to image files through a draw proxy and reads them
 * back as images. A render can run at once on the caller's thread, or be queued on a worker
 * scheduler that reports through DrawIamgeCompleted. A release task queued after the renders
 * discards the proxy's output, and MoveTaskToHead lets the page the user wants now move ahead of
 * the others in the queue. The size and region methods derive pixel geometry from the init data
 * and ImageScale, so the views can place and cut the rendered images.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using RegionType = Galsavo.Packaging.RegionType;
using Galsavo.Packaging.Document;
using Galsavo.Preview.Threading;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// 描画プロキシを通して冊子のページ画像をファイルに描画するクラス
    /// </summary>
    /// <remarks>
    /// Sizes are reported in pixels of the rendered images: the init data's 1/96 inch times
    /// BookletPreviewDialog.ImageScale. Asynchronous renders run one at a time on the
    /// scheduler's worker thread, and their completion is raised on the thread that created
    /// the paginator.
    /// </remarks>
    public class PdfDocumentPaginator : IDisposable
    {
        private readonly IPageDrawProxy m_pageDrawProxy;
        private readonly PreviewInitData m_initData;
        /// <summary>
        /// Started in the constructor and stopped in Dispose; every queued render and the release
        /// task run on it.
        /// </summary>
        private readonly TaskScheduler m_scheduler = new TaskScheduler();
        /// <summary>
        /// Captured at construction, so completion handlers run on the thread that built the
        /// paginator, which is the dialog's UI thread when it is created in Window_Loaded.
        /// </summary>
        private readonly Dispatcher m_dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// 非同期のページ描画が完了したときに UI スレッドで発生するイベント
        /// </summary>
        public event DrawImageCompletedHandler DrawIamgeCompleted;

        public PdfDocumentPaginator(IPageDrawProxy pageDrawProxy, PreviewInitData initData)
        {
            m_pageDrawProxy = pageDrawProxy;
            m_initData = initData;
            m_scheduler.Start();
        }

        public int PageCount
        {
            get { return m_initData.PageCount; }
        }

        public double SpineWidth
        {
            // Example: a spine of 20 at ImageScale 1.5 gives 30 pixels.
            get { return m_initData.SpineWidth * BookletPreviewDialog.ImageScale; }
        }

        public bool IsDuplex
        {
            get { return m_initData.IsDuplex; }
        }

        public BindingType BindingType
        {
            get { return m_initData.Binding; }
        }

        /// <summary>
        /// 本文 1 ページの画像サイズ
        /// </summary>
        public Size GetContentsSize()
        {
            // ImageScale is read on every call, so changing it alters the sizes returned
            // afterwards.
            double scale = BookletPreviewDialog.ImageScale;
            return new Size(m_initData.ContentsSize.Width * scale, m_initData.ContentsSize.Height * scale);
        }

        /// <summary>
        /// 表紙 1 枚(表紙・背・裏表紙)の画像サイズ。表紙の用紙サイズがなければ、本文 2 ページと背幅
        /// を綴じ方向に並べた大きさ
        /// </summary>
        public Size GetCoverSizeEx()
        {
            double scale = BookletPreviewDialog.ImageScale;
            // A cover size with a side of zero or less counts as absent, and a size is derived
            // instead.
            if (m_initData.CoverSize.Width > 0 && m_initData.CoverSize.Height > 0)
            {
                return new Size(m_initData.CoverSize.Width * scale, m_initData.CoverSize.Height * scale);
            }
            Size contents = GetContentsSize();
            if (BindingType == BindingType.Top)
            {
                // Top binding stacks the two faces vertically with the spine between them:
                // contents of 500×700 with a spine of 30 give 500×1430.
                return new Size(contents.Width, contents.Height * 2 + SpineWidth);
            }
            // Other bindings place the faces side by side: the same numbers give 1030×700.
            return new Size(contents.Width * 2 + SpineWidth, contents.Height);
        }

        /// <summary>
        /// 表紙を描画して画像を返す
        /// </summary>
        public ImageSource GetCoverPage(bool isFrontCover, string path, double scale, bool isCacheBmp)
        {
            // The proxy writes the image file first, and only then is it read back from the same
            // path.
            m_pageDrawProxy.Proxy_DrawCover(isFrontCover, path, scale);
            return BitmapInfoHelper.CreateImage(path, isCacheBmp);
        }

        /// <summary>
        /// 本文ページを描画して画像を返す
        /// </summary>
        public ImageSource GetPage(int pageNum, string path, double scale)
        {
            m_pageDrawProxy.Proxy_DrawContents(pageNum, path, scale);
            return BitmapInfoHelper.CreateImage(path, false);
        }

        /// <summary>
        /// 本文ページの描画を予約する。描画が終わると DrawIamgeCompleted が発生する
        /// </summary>
        public void GetPageAsync(int pageNum, string path, double scale, object userParam)
        {
            DrawContentsTask.Param param = new DrawContentsTask.Param()
            {
                PageNum = pageNum,
                OutputPath = path,
                ImageScale = scale,
                User = userParam,
            };
            // DrawContentsCompleted is handed to the task as its callback, so it runs on the
            // worker thread once the page has been drawn.
            m_scheduler.PushTaskTail(new DrawContentsTask(param, m_pageDrawProxy, DrawContentsCompleted));
        }

        /// <summary>
        /// 予約したすべての描画の後で、描画データを破棄するよう予約する
        /// </summary>
        public void SetReleaseTask()
        {
            // Pushed at the tail, so it comes after every render already queued, and renders
            // pushed later wait behind it.
            m_scheduler.PushTaskTail(new ViewerReleaseTask(null, m_pageDrawProxy));
        }

        /// <summary>
        /// 指定ページの描画予約を先頭に移す(予約がなければ何もしない)
        /// </summary>
        public void MoveTaskToHead(int pageNum)
        {
            // Tasks compare by page number, so a bare task for the page finds the queued one.
            DrawContentsTask key = new DrawContentsTask(new DrawContentsTask.Param() { PageNum = pageNum }, m_pageDrawProxy);
            m_scheduler.MoveSchedule(key, TaskScheduler.TaskPosition.Head);
        }

        /// <summary>
        /// 表紙画像のうち指定した面の領域。表紙・背・裏表紙が綴じ方向に並び、外側
        /// (CoverFront)は表4・背・表1、内側(CoverBack)は表2・背・表3の順で、右綴じではそれぞれ逆順
        /// </summary>
        public Rect GetClipRegion(RegionType region)
        {
            Size contents = GetContentsSize();
            bool vertical = (BindingType == BindingType.Top);
            // face is one page's length along the binding direction: its height for top binding,
            // its width otherwise.
            double face = vertical ? contents.Height : contents.Width;
            double spine = SpineWidth;
            double first = 0;
            double length = face;
            switch (region)
            {
                case RegionType.CoverFront:
                case RegionType.CoverBack:
                    // The whole side of the cover is two faces plus the spine: faces of 500 and a
                    // spine of 30 give a length of 1030 starting at 0.
                    length = face * 2 + spine;
                    break;
                case RegionType.CoverSpine:
                    // The spine follows the first face, so it runs from 500 to 530 in that
                    // example.
                    first = face;
                    length = spine;
                    break;
                case RegionType.Cover4:
                case RegionType.Cover2:
                    // Left or top binding puts Cover4 and Cover2 first, at 0; right binding moves
                    // them past the face and spine, to 530.
                    first = (BindingType == BindingType.Right) ? face + spine : 0;
                    break;
                case RegionType.Cover1:
                case RegionType.Cover3:
                    // These take the opposite end from Cover4 and Cover2, so each binding places
                    // the two faces at 0 and at face + spine.
                    first = (BindingType == BindingType.Right) ? 0 : face + spine;
                    break;
                // Any other region has no area on the cover image.
                default:
                    return Rect.Empty;
            }
            // For top binding the offsets run down the image, otherwise across it; the other
            // dimension always spans the whole page.
            return vertical ? new Rect(0, first, contents.Width, length) : new Rect(first, 0, length, contents.Height);
        }

        /// <summary>
        /// Runs on the worker thread; the event is raised on the paginator's thread, since its
        /// handlers change objects the views are bound to.
        /// </summary>
        private void DrawContentsCompleted(object param, object id)
        {
            DrawContentsTask.Param p = (DrawContentsTask.Param)param;
            // The configured page size stands unless the bitmap header of the written file can be
            // read.
            ImageInfo info = new ImageInfo() { ImagePath = p.OutputPath, PageSize = GetContentsSize() };
            BmpInitData bmpData;
            if (BitmapInfoHelper.Load(p.OutputPath, out bmpData))
            {
                // A negative biHeight marks a top-down bitmap, so its absolute value is the
                // height.
                info.PageSize = new Size(bmpData.BmpInfoHeader.biWidth, Math.Abs(bmpData.BmpInfoHeader.biHeight));
            }
            if (BookletPreviewDialog.UserFileMappedImage)
            {
                // The image is loaded on the worker thread only when file-mapped images are
                // enabled; otherwise Image stays null and handlers work from ImagePath.
                info.Image = BitmapInfoHelper.CreateImage(p.OutputPath, false);
            }
            // BeginInvoke queues the event without waiting, so the worker can go on to the next
            // task at once.
            m_dispatcher.BeginInvoke(new Action(() =>
            {
                // The handler is read inside the dispatched call, so any handler subscribed by
                // then receives the event.
                if (DrawIamgeCompleted != null)
                {
                    DrawIamgeCompleted(new DrawImageCompletedEventArgs(info, p.User));
                }
            }));
        }

        /// <summary>
        /// 描画スケジューラを終了する
        /// </summary>
        public void Dispose()
        {
            // Only the scheduler is disposed; the proxy and the init data are left to the caller.
            m_scheduler.Dispose();
        }
    }
}
