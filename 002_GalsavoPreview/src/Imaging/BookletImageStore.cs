/*
 * Keeps a fixed-length list of preview slots for a booklet: two cover slots at each end and the
 * document's content pages in between, with a blank slot after each content page when the document
 * is not duplex. The constructor sizes that list, renders the front and back covers and crops them
 * into the cover slots, and renders the first content page synchronously. AllPageCacheAsync then
 * queues the remaining pages, and the paginator's completion event fills in the slot that was
 * passed along as user data. Each slot points at a temporary image file through ImagePath, which
 * ReleasePage and Dispose clear and can delete.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Galsavo.Packaging;
using Galsavo.Packaging.Document;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// Exposes the slot list as an ICollection whose Count, enumerator and indexer all run over the
    /// content slots only; the two full cover images are kept apart in their own fields.
    /// </summary>
    public class BookletImageStore : ICollection, IDisposable
    {
        #region IEnumerable Members
        /// <summary>
        /// Each call returns a new enumerator that starts before the first slot, so separate
        /// foreach loops do not share a position.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new VirtualPageEnumerator(this);
        }
        private class VirtualPageEnumerator : IEnumerator
        {
            private BookletImageStore _store;
            /// <summary>
            /// -1 means "before the first slot", so Current is invalid until MoveNext has been
            /// called once.
            /// </summary>
            private int _enumeratorCurrentPageIndex = -1;

            public VirtualPageEnumerator(BookletImageStore store)
            {
                this._store = store;
            }

            object IEnumerator.Current
            {
                // Reads the slot at the current position straight from the list, so before the
                // first MoveNext or past the end the list throws, and that exception is rethrown
                // unchanged.
                get {   try
                        {
                            return this._store.ContentsCacheInfos[this._enumeratorCurrentPageIndex];
                        }
                        catch (Exception) { throw ; } }
            }

            bool IEnumerator.MoveNext()
            {
                this._enumeratorCurrentPageIndex++;
                // With 6 slots this returns true for positions 0 to 5 and false once the position
                // reaches 6; the position keeps growing on later calls until Reset.
                return (this._store.m_pageCount > this._enumeratorCurrentPageIndex);
            }

            void IEnumerator.Reset()
            {
                this._enumeratorCurrentPageIndex = -1;
            }
        }

        #endregion

        #region Events
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChanged;
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler;
                NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler1 = this.collectionChanged;
                // Combines the new handler into a snapshot and stores it only if no other thread
                // changed the field in the meantime; otherwise it retries with the newer value, so
                // concurrent subscriptions are not lost.
                do
                {
                    notifyCollectionChangedEventHandler = notifyCollectionChangedEventHandler1;
                    NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler2 = (NotifyCollectionChangedEventHandler)Delegate.Combine(notifyCollectionChangedEventHandler, value);
                    notifyCollectionChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, notifyCollectionChangedEventHandler2, notifyCollectionChangedEventHandler);
                }
                while (notifyCollectionChangedEventHandler1 != notifyCollectionChangedEventHandler);
            }
            remove
            {
                NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler;
                NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler1 = this.collectionChanged;
                // Same retry loop as add, but removes the handler, so concurrent unsubscriptions
                // are not lost either.
                do
                {
                    notifyCollectionChangedEventHandler = notifyCollectionChangedEventHandler1;
                    NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler2 = (NotifyCollectionChangedEventHandler)Delegate.Remove(notifyCollectionChangedEventHandler, value);
                    notifyCollectionChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, notifyCollectionChangedEventHandler2, notifyCollectionChangedEventHandler);
                }
                while (notifyCollectionChangedEventHandler1 != notifyCollectionChangedEventHandler);
            }
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction action, 
                                    object newItem, object oldItem, int index)
        {
            // Raises the event with this store as sender, and does nothing when no handler is
            // subscribed.
            if (this.collectionChanged != null)
            {
                this.collectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(action, newItem, oldItem, index));
            }
        }
        #endregion

        /// <summary>
        /// Copies slots in enumeration order into the array, starting at the given index.
        /// </summary>
        public void CopyTo(System.Array array, int index)
        {
            int num = index;
            foreach (object current in this)
            {
                array.SetValue(current, num);
                num++;
                // Stops when the array is full or Count items are copied; e.g. array length 5,
                // index 3 and 10 slots copies just 2 slots into positions 3 and 4.
                if (num >= array.Length || num - index >= this.Count)
                {
                    break;
                }
            }
        }

        public int Count
        {
            get { return this.m_pageCount; }
        }

        /// <summary>
        /// Not synchronized and with no SyncRoot object, so callers that share the store across
        /// threads must lock on something else.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }
        public object SyncRoot
        {
            get { return null; }
        }

        private PdfDocumentPaginator m_paginator;
        /// <summary>
        /// Slot count, covers included; it is fixed in the constructor and bounds every index check
        /// in this class.
        /// </summary>
        private int m_pageCount;

        /// <summary>
        /// Slots 0 and 1 and the last two slots hold cropped cover regions; the slots in between
        /// hold content pages or blanks.
        /// </summary>
        private List<ViewPageInfo> m_contentsCacheInfos;
        public List<ViewPageInfo> ContentsCacheInfos
        {
            get { return this.m_contentsCacheInfos; }
        }

        /// <summary>
        /// Holds the whole front and back cover images, separate from the cropped cover regions
        /// kept in the slot list.
        /// </summary>
        private ViewPageInfo m_coverFrontCacheInfo;
        public ViewPageInfo CoverFrontCacheInfo
        {
            get { return m_coverFrontCacheInfo; }
        }

        private ViewPageInfo m_coverBackCacheInfo;
        public ViewPageInfo CoverBackCacheInfo
        {
            get { return m_coverBackCacheInfo; }
        }

        /// <summary>
        /// These size and layout properties read from the paginator on each call and are not cached
        /// here.
        /// </summary>
        public Size CoverSize
        {
            get { return Document.GetCoverSizeEx(); }
        }

        public Size ContentsSize
        {
            get { return Document.GetContentsSize(); }
        }

        public double SpineWidth
        {
            get { return Document.SpineWidth; }
        }

        public bool IsDuplex
        {
            get { return Document.IsDuplex; }
        }

        public BindingType Binding
        {
            get { return Document.BindingType; }
        }

        public PdfDocumentPaginator Document
        {
            get { return this.m_paginator; }
        }

        public BookletImageStore(PdfDocumentPaginator paginator)
        {
            this.m_paginator = paginator;
            // Four extra slots hold the cover regions; without duplex every content page gets a
            // blank back. E.g. 3 pages gives 7 slots when duplex and 10 when not.
            this.m_pageCount = (IsDuplex) ? (this.m_paginator.PageCount + 4) : (this.m_paginator.PageCount * 2 + 4);
            var contentsSize = this.m_paginator.GetContentsSize();
            var coverSize = this.m_paginator.GetCoverSizeEx();
            // Top binding turns every preview image by -90 degrees.
            bool rotate = (this.m_paginator.BindingType == BindingType.Top);
            this.m_contentsCacheInfos = new List<ViewPageInfo>();

            // Starts the full covers at the document's cover size; CroppedBmp replaces the size
            // with the cropped rectangle.
            this.m_coverFrontCacheInfo = new ViewPageInfo()
            {
                Height = coverSize.Height,
                Width = coverSize.Width,
                IsBlankPage = false,
                PageNumber = 0,
                ImageAngle = rotate ? -90 :0,
            };
            this.m_coverBackCacheInfo = new ViewPageInfo()
            {
                Height = coverSize.Height,
                Width = coverSize.Width,
                IsBlankPage = false,
                PageNumber = 0,
                ImageAngle = rotate ? -90 : 0,
            };

            int viewPageNum = 0;
            bool blank = false;
            for (int i = 0; i < this.m_pageCount; i++)
            {
                // Only the slots between the two leading and two trailing cover slots map to
                // content pages; cover slots keep page number 0.
                if (i >= 2 && i < this.m_pageCount - 2)
                {
                    // Duplex: slot 2 is page 1, slot 3 page 2. Not duplex: slots 2, 4 and 6 are
                    // pages 1, 2 and 3, and odd slots 3, 5 and 7 are blank, with page numbers 1, 2
                    // and 3 from integer division.
                    viewPageNum = (IsDuplex) ? (i - 1) : (i / 2);
                    if (!IsDuplex && i % 2 != 0)
                        blank = true;
                    else
                        blank = false;
                }
                else
                {
                    viewPageNum = 0;
                    blank = false;
                }
                this.m_contentsCacheInfos.Add(new ViewPageInfo()
                {
                    //ペーパーはページが逆方向のため
                    Width = (rotate) ? contentsSize.Height : contentsSize.Width,
                    Height = (rotate) ? contentsSize.Width : contentsSize.Height,
                    ImagePath = null,
                    PageNumber = viewPageNum,
                    IsBlankPage = blank,
                    ImageAngle = rotate ? -90 : 0,
                });
            }

            // The handler must be attached before any asynchronous render is queued, so that no
            // completion is missed.
            this.m_paginator.DrawIamgeCompleted += new DrawImageCompletedHandler(m_paginator_DrawIamgeCompleted);

            // Covers must be cut after the slot list exists, because CroppedBmp writes into slots
            // 0, 1 and the last two.
            this.CreateCoverImageCache();
            this.CreatePrimaryContentsCache();
        }

        public void Dispose()
        {
            // Disposes the paginator first, then clears every slot and both full covers and
            // deletes their files.
            this.m_paginator.Dispose();
            for (int index = 0; index < this.m_pageCount; index++)
            {
                this.ReleasePage(index, true);
            }
            this.ReleasePage(this.m_coverBackCacheInfo, true);
            this.ReleasePage(this.m_coverFrontCacheInfo, true);
        }

        private void m_paginator_DrawIamgeCompleted(DrawImageCompletedEventArgs args)
        {
            // UserParam is the slot that AllPageCacheAsync passed to GetPageAsync, so the result
            // lands in the right slot.
            ViewPageInfo info = args.UserParam as ViewPageInfo;
            info.ImagePath = args.ImageInfo.ImagePath;
            // Replaces the planned size with the size that was actually rendered.
            info.Height = args.ImageInfo.PageSize.Height;
            info.Width = args.ImageInfo.PageSize.Width;
            // When this flag is off, only the file path is stored and ImageSource stays as it was.
            if (BookletPreviewDialog.UserFileMappedImage)
                info.ImageSource = args.ImageInfo.Image;
        }

        private void CreateCoverImageCache()
        {
            string path = null;
            string path2 = null;
            double scale = BookletPreviewDialog.ImageScale;
            var contentsSize = this.m_paginator.GetContentsSize();
            var coverSize = this.m_paginator.GetCoverSizeEx();
            bool rotate = (this.m_paginator.BindingType == BindingType.Top);
            BitmapSource front = null;
            BitmapSource back = null;

            path =TempFileHelper.GetPageImageCashName();
            // Renders each full cover side to its own temp file at the dialog's scale and caches
            // it first.
            front = (BitmapSource)this.m_paginator.GetCoverPage(true,path,scale, true);

            this.CroppedBmp(front, RegionType.CoverFront);

            path2 = TempFileHelper.GetPageImageCashName();
            back = (BitmapSource)this.m_paginator.GetCoverPage(false,path2,scale,true);
            this.CroppedBmp(back, RegionType.CoverBack);

            // Cover1 and Cover4 are cut from the front image and Cover2 and Cover3 from the back,
            // filling slots 0, 1 and the last two.
            this.CroppedBmp(front, RegionType.Cover1);
            this.CroppedBmp(back, RegionType.Cover2);
            this.CroppedBmp(back, RegionType.Cover3);
            this.CroppedBmp(front, RegionType.Cover4);
        }

        /// <summary>
        /// Renders slot 2, the first content page, synchronously, so it is ready before any
        /// asynchronous loading starts.
        /// </summary>
        private void CreatePrimaryContentsCache()
        {
            string path = TempFileHelper.GetPageImageCashName();
            this.m_contentsCacheInfos[2].ImagePath = path;
            this.m_contentsCacheInfos[2].PageNumber = 1;//2p目が0pageのためずれる

            this.m_contentsCacheInfos[2].ImageSource = this.m_paginator.GetPage(1, path, BookletPreviewDialog.ImageScale);
        }

        public void AllPageCacheAsync()
        {
            ViewPageInfo info = null;
            string path = null;
            var contentsSize = this.m_paginator.GetContentsSize();
            // Starts at slot 3 because slot 2 is already rendered, and ends before the two
            // trailing cover slots.
            for (int index = 3; index < this.m_pageCount - 2; index++)
            {
                // Skips the odd blank slots of a non-duplex booklet, which get no image.
                bool blank = ((index % 2 != 0)
                        && (!this.IsDuplex));
                if (!blank)
                {
                    info = this.m_contentsCacheInfos[index];
                    path = TempFileHelper.GetPageImageCashName();
                    // Queues the render with the slot itself as user data; the completion handler
                    // fills it in later.
                    this.m_paginator.GetPageAsync(info.PageNumber, path, BookletPreviewDialog.ImageScale, info);
                }
            }
            this.m_paginator.SetReleaseTask();
        }

        /// <summary>
        /// Does nothing for a null image or an unknown region; otherwise it crops the region, saves
        /// it as a BMP temp file and points the matching slot at it.
        /// </summary>
        public void CroppedBmp(BitmapSource sourceImage, RegionType region)
        {
            if (sourceImage == null)
                return;
            ViewPageInfo cache = null;
            var contentsSize = this.ContentsSize;
            // The paginator's clip region for this region is converted to a whole-pixel rectangle
            // before it is clamped.
            Int32Rect rect = CulcuHelper.ConvertRect(m_paginator.GetClipRegion(region));

            switch (region)
            {
                case RegionType.CoverFront:
                    cache = this.m_coverFrontCacheInfo;
                    break;
                case RegionType.CoverBack:
                    cache = this.m_coverBackCacheInfo;
                    break;
                case RegionType.Cover1:
                    cache = this.m_contentsCacheInfos[0];
                    break;
                case RegionType.Cover2:
                    cache = this.m_contentsCacheInfos[1];
                    break;
                case RegionType.Cover3:
                    cache = this.m_contentsCacheInfos[this.m_pageCount - 2];
                    break;
                case RegionType.Cover4:
                    cache = this.m_contentsCacheInfos[this.m_pageCount - 1];
                    break;
                default:
                    return;
            }
            //ローカルImageのバグか
            ValidateRect(sourceImage, ref rect);
            CroppedBitmap croppedBmp = new CroppedBitmap(sourceImage, rect);
            string path = TempFileHelper.GetPageImageCashName();
            this.SaveBmp(path, croppedBmp);
            cache.ImagePath = path;
            // The slot size becomes the clamped crop size, not the document size.
            cache.Width = rect.Width;
            cache.Height = rect.Height;
            // The image is reloaded from the saved file rather than kept as the CroppedBitmap.
            cache.ImageSource = BitmapInfoHelper.CreateImage(path, false);
        }
        /// <summary>
        /// 画素値の範囲チェックを行います。
        /// 画像サイズの調査をしますが、それでも駄目な場合はサイズ、画素値を変更します
        /// </summary>
        /// <param name="image"></param>
        /// <param name="rect"></param>
        public void ValidateRect(BitmapSource image, ref Int32Rect rect)
        {
            //ネガティブにならない内容
            if (rect.X < 0) rect.X = 0;
            if (rect.Y < 0) rect.Y = 0;

            //image内に収まる内容
            if ((rect.X + rect.Width) > image.Width)
                rect.Width = ((int)image.Width - rect.X);
            // E.g. an image 100 wide and a rect with X 90 and width 20 gives width 10; heights are
            // clamped the same way.
            if ((rect.Y + rect.Height) > image.Height)
                rect.Height = ((int)image.Height- rect.Y);
        }

        public void SaveBmp(string path, BitmapSource bmp)
        {
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            // FileMode.Create overwrites any existing file at that path.
            using (var stream = new FileStream(path, FileMode.Create))
                encoder.Save(stream);
        }

        public void ReleasePage(int pageIndex, bool cacheDelete = false)
        {
            // Index-based overload: it throws for indices outside the slot list.
            this.ReleasePage(m_contentsCacheInfos[pageIndex], cacheDelete);
        }

        public void ReleasePage(ViewPageInfo info, bool cacheDelete = false)
        {
            // The path is saved before the slot is cleared, so the file can still be deleted
            // afterwards.
            string path = info.ImagePath;
            info.ImagePath = null;
            info.ImageSource = null;
            // The file is deleted only when asked to and when it exists; a failed delete is
            // ignored and the slot is cleared anyway.
            if (cacheDelete && (path != null) && File.Exists(path))
            {
                try { File.Delete(path); }
                catch (Exception) { }//ファイルの掃除なので、エラーの時は何もしない。
            }
        }

        public ViewPageInfo GetPageImage(int pageIndex)
        {
            // Returns null instead of throwing for an index out of range.
            if (pageIndex < 0 || pageIndex >= m_pageCount)
                return null;
            return m_contentsCacheInfos[pageIndex];
        }
        public ViewPageInfo GetPageImageAsync(int pageIndex,ContentPresenter control)
        {
            if (pageIndex < 0 || pageIndex >= m_pageCount)
                return null;
            // A slot not yet active has its page's render moved to the front of the paginator's
            // queue, keyed by page number, so the visible page loads sooner.
            if (!m_contentsCacheInfos[pageIndex].IsActive)
            {
                this.m_paginator.MoveTaskToHead(m_contentsCacheInfos[pageIndex].PageNumber);
            }
            // The slot is shown right away, and the completion handler fills it in when the render
            // ends.
            control.Content = m_contentsCacheInfos[pageIndex];
            return m_contentsCacheInfos[pageIndex];
        }

        public int GetPageIndex(ViewPageInfo pageInfo)
        {
            if (pageInfo == null)
                return -1;
            // Matches by reference in the list, so the full cover objects and foreign slots give
            // -1 just as null does.
            var index = this.m_contentsCacheInfos.IndexOf(pageInfo);
            return index;
        }

        public ViewPageInfo GetFrontCover()
        {
            return m_coverFrontCacheInfo;
        }
        public ViewPageInfo GetBackCover()
        {
            return  m_coverBackCacheInfo;
        }

        /// <summary>
        /// Read-only indexer; it returns null out of range, just as GetPageImage does.
        /// </summary>
        public object this[int index] { get { return GetPageImage(index); } }
    }
}
