/*
 * Shows the items of a bound BookletImageStore as an open book of two-sided sheets. It has a left
 * and a right ContentsPage half, each with three ContentPresenter slots, and a ContentsThick stack
 * per side that shows how many sheets lie there. The sheet index, from 0 to item count / 2, is the
 * navigation state: setting it through OnSetCurrentSheetIndex makes RefreshSheetsContent compute
 * an item index per slot, and SwitchImage then loads those images and releases pages that left the
 * view. Right binding reverses the item mapping, so the cover sits at the highest index. The
 * halves animate page turns and share this control's PageStatus through GetStatus and SetStatus;
 * while it is not None, index changes are refused. PageNum and the index follow each other in both
 * directions, and Book_Loaded must resolve the template parts before the refresh methods draw
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Galsavo.Packaging.Document;
using Galsavo.Preview.Imaging;

namespace Galsavo.Preview.ContentsView
{
    /// <summary>
    ///   Interaction logic for Contents.xaml
    /// </summary>
    public partial class Contents : ItemsControl
    {
        /// <summary>
        /// Hooks Loaded to Book_Loaded, which resolves the template parts and attaches the status
        /// delegates. It hooks Unloaded to Contents_Unloaded, which detaches them again, so the
        /// delegates do not pile up when the control is loaded more than once.
        /// </summary>
        public Contents()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Book_Loaded);
            this.Unloaded += new RoutedEventHandler(Contents_Unloaded);
        }

        private void Contents_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsHeadPage = this.CurrentSheetIndex == 0;
            this.IsTailPage = this.CurrentSheetIndex == this.LastSheetIndex;
        }

        /// <summary>
        /// Each -= removes the instance added in Book_Loaded, because delegates compare equal by
        /// target and method. After this the halves no longer read or write this control's
        /// PageStatus.
        /// </summary>
        private void Contents_Unloaded(object sender, RoutedEventArgs e)
        {
            m_contentsRef.LeftContents.GetStatus -= new Read<PageStatus>(GetStatus);
            m_contentsRef.LeftContents.SetStatus -= new Action<PageStatus>(SetStatus);
            m_contentsRef.RightContents.GetStatus -= new Read<PageStatus>(GetStatus);
            m_contentsRef.RightContents.SetStatus -= new Action<PageStatus>(SetStatus);
        }

        #region dependencyObject
        /// <summary>
        /// The setter skips SetValue when the value is unchanged, so OnDisplayModeChanged runs only
        /// on a real switch.
        /// </summary>
        public BookDisplayMode DisplayMode
        {
            get { return (BookDisplayMode)GetValue(DisplayModeProperty); }
            set
            {
                if (!GetValue(DisplayModeProperty).Equals(value))
                {
                    SetValue(DisplayModeProperty, value);
                }
            }
        }

        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            "DisplayMode",
            typeof(BookDisplayMode),
            typeof(Contents),
            new PropertyMetadata(BookDisplayMode.Normal, new PropertyChangedCallback(OnDisplayModeChanged)));

        /// <summary>
        /// Going back to Normal passes null to BeginAnimation, which removes the running animation
        /// so translate's X and scale's ScaleX return to their base values. Switching to ZoomOnPage
        /// does nothing here.
        /// </summary>
        private static void OnDisplayModeChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            BookDisplayMode value = (BookDisplayMode)args.NewValue;
            Contents book = source as Contents;
            if (value == BookDisplayMode.Normal)
            {
                book.translate.BeginAnimation(TranslateTransform.XProperty, null);
                book.scale.BeginAnimation(ScaleTransform.ScaleXProperty, null);
            }
        }

        /// <summary>
        /// OnSetCurrentSheetIndex sets this to true when the requested index is 0; it binds two-way
        /// by default.
        /// </summary>
        public static readonly DependencyProperty IsHeadPageProperty = DependencyProperty.Register(
            "IsHeadPage",
            typeof(bool),
            typeof(Contents),
            new FrameworkPropertyMetadata(
                false,
                FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(IsHeadPagePropertyChangedCallback)));


        /// <summary>
        /// OnSetCurrentSheetIndex sets this to true when the requested index equals LastSheetIndex.
        /// </summary>
        public static readonly DependencyProperty IsTailPageProperty = DependencyProperty.Register(
            "IsTailPage",
            typeof(bool),
            typeof(Contents),
            new FrameworkPropertyMetadata(
                false,
                FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(IsTailPagePropertyChangedCallback)));

        /// <summary>
        /// Defaults to RightSheet. MoveToNextPage and MoveToPreviousPage flip it, and which side it
        /// lands on decides whether that call animates a turn.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage",
            typeof(BookCurrentPage), typeof(Contents), new PropertyMetadata(BookCurrentPage.RightSheet,
            new PropertyChangedCallback(CurrentPagePropertyChangedCallback)));



        /// <summary>
        /// Nullable page number, defaulting to 1, that binds two-way by default. An outside change
        /// turns the book to the matching sheet, and RefreshPageNum writes it back after the index
        /// moves; null means no valid page, as at a cover.
        /// </summary>
        public static readonly DependencyProperty PageNumProperty = DependencyProperty.Register(
            "PageNum",
            typeof(int?),
            typeof(Contents),
            new FrameworkPropertyMetadata(
                1,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(PageNumPropertyChangedCallback)));




        public static readonly DependencyProperty PageStatusProperty =
            DependencyProperty.Register("PageStatus",
            typeof(PageStatus), typeof(Contents), new FrameworkPropertyMetadata(
                PageStatus.None,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(PageStatusPropertyChangedCallback)));

        public static readonly DependencyProperty SpineLengthProperty =
          DependencyProperty.Register("SpineLength",
          typeof(double), typeof(Contents), new FrameworkPropertyMetadata(
              0.0d,
              FrameworkPropertyMetadataOptions.AffectsRender
              | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
              new PropertyChangedCallback(SpineLengthPropertyChangedCallback)));


        public static readonly DependencyProperty AllSheetCountProperty =
          DependencyProperty.Register("AllSheetCount",
          typeof(int), typeof(Contents), new FrameworkPropertyMetadata(
              0,
              FrameworkPropertyMetadataOptions.AffectsRender
              | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
              new PropertyChangedCallback(AllSheetCountPropertyChangedCallback)));

        /// <summary>
        /// Slot marker for SwitchImage: keep what the presenter already shows and carry it into the
        /// new view list.
        /// </summary>
        public static int NotSwitchKey = -2;

        /// <summary>
        /// Slot marker that makes SwitchImage clear the presenter. A computed index that comes out
        /// as -1 is cleared the same way.
        /// </summary>
        public static int NotUseKey = -1;

        public Nullable<int> PageNum
        {
            get
            {
                return (Nullable<int>)GetValue(PageNumProperty);
            }
            set
            {
                SetValue(PageNumProperty, value);
            }
        }
        /// <summary>
        /// Maps a page number to a sheet index and animates one 600 ms turn toward it. A number
        /// that maps to the current sheet, or a null value, moves nothing, and the callback needs
        /// the source to be a BookletImageStore.
        /// </summary>
        private static void PageNumPropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue == args.NewValue || args.NewValue == null)
            {
                return;
            }

            Contents book = obj as Contents;
            BookletImageStore imgStore = book.ItemsSource as BookletImageStore;
            if (imgStore == null)
            {
                return;
            }

            bool isRightBinding = (imgStore.Binding == BindingType.Right);

            //ページ番号も同時にセットする。
            int curItemCount = book.GetItemsCount();
            // Sheets are item count / 2 by integer division; for example, 10 items give 5 sheets
            // with indexes 0 to 5.
            int curSheetCount = (curItemCount / 2);
            int sheetIndex = 0;
            int toSheetIndex = 0;
            // Duplex puts two pages on a sheet: page 0 maps to 0 and other pages to n / 2 + 1, so
            // 1 → 1, 2 and 3 → 2, 4 and 5 → 3. Otherwise each page number is its own sheet index.
            if (imgStore.IsDuplex)
            {
                toSheetIndex = ((int)args.NewValue == 0 ? 0 : ((int)args.NewValue / 2) + 1);
            }
            else
            {
                toSheetIndex = ((int)args.NewValue == 0 ? 0 : ((int)args.NewValue));
            }

            // Right binding counts from the other end: with 5 sheets, duplex page 3 (sheet 2)
            // becomes index 5 - 2 = 3.
            if (isRightBinding)
            {
                sheetIndex = curSheetCount - toSheetIndex;
            }
            else
            {
                sheetIndex = toSheetIndex;
            }

            // A number that maps past either end is ignored, as the index setter ignores such an
            // index.
            if (sheetIndex < 0 || sheetIndex > curSheetCount)
            {
                return;
            }

            // RefreshPageNum writes back a number derived from the current index, and that number
            // maps back to this same index. It stops here instead of turning a page.
            if (book.CurrentSheetIndex == sheetIndex)
            {
                return;
            }
            // For a jump of more than one sheet, ImageRefresh moves the index to the target's
            // neighbour and preloads the turning leaf, so one animated turn lands on the target.
            // For an adjacent sheet it returns false and leaves the index as it was.
            book.ImageRefresh(book.CurrentSheetIndex, sheetIndex);

            // CurrentSheetIndex may already be the neighbour set by ImageRefresh, which still lies
            // on the same side of the target, so this direction test still holds.
            if (sheetIndex > book.CurrentSheetIndex)
            {
                book.AnimateToNextPage(false, 600);
            }
            else
            {
                book.AnimateToPreviousPage(false, 600);
            }
        }

        private static void PageStatusPropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
        }

        private static void SpineLengthPropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
        }

        private static void AllSheetCountPropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
        }

        private static void IsHeadPagePropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
        }

        private static void IsTailPagePropertyChangedCallback(
            DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
        }




        private static void CurrentPagePropertyChangedCallback(
            DependencyObject source,
            DependencyPropertyChangedEventArgs args)
        {

        }

        public BookCurrentPage CurrentPage
        {
            get
            {
                return (BookCurrentPage)GetValue(CurrentPageProperty);
            }
            set
            {
                SetValue(CurrentPageProperty, value);
            }
        }

        public enum BookCurrentPage
        {
            LeftSheet,
            RightSheet
        }

        public enum BookDisplayMode
        {
            Normal,
            ZoomOnPage
        }

        /// <summary>
        /// Turn state shared by both halves and written through SetStatus. Any value other than
        /// None makes OnSetCurrentSheetIndex ignore index changes.
        /// </summary>
        public PageStatus PageStatus
        {
            get
            {
                return (PageStatus)GetValue(PageStatusProperty);
            }
            set
            {
                SetValue(PageStatusProperty, value);
            }
        }

        /// <summary>
        /// 本の奥行き（ページ長さが１のとき）
        /// </summary>
        public double SpineLength
        {
            get
            {
                return (double)GetValue(SpineLengthProperty);
            }
            set
            {
                SetValue(SpineLengthProperty, value);
            }
        }
        /// <summary>
        /// 全体のシート数 (表紙込み)
        /// </summary>
        public int AllSheetCount
        {
            get
            {
                return (int)GetValue(AllSheetCountProperty);
            }
            set
            {
                SetValue(AllSheetCountProperty, value);
            }
        }
        /// <summary>
        /// 表紙の状態
        /// </summary>
        public bool IsHeadPage
        {
            get
            {
                return (bool)GetValue(IsHeadPageProperty);
            }
            set
            {
                SetValue(IsHeadPageProperty, value);
            }
        }
        /// <summary>
        /// 裏表紙の状態
        /// </summary>
        public bool IsTailPage
        {
            get
            {
                return (bool)GetValue(IsTailPageProperty);
            }
            set
            {
                SetValue(IsTailPageProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Parameterless signature so RefreshPageNum can be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void RefreshPageNumDelegate();

        /// <summary>
        /// Ranges from 0 to item count / 2, or is -1 after a HomeRefresh. ImageRefresh writes it
        /// directly, which skips the setter's status check, redraw and page-number update.
        /// </summary>
        private int m_currentSheetIndex = 0;
        /// <summary>
        /// The setter goes through OnSetCurrentSheetIndex with the page-number update switched on,
        /// so every outside write also moves PageNum.
        /// </summary>
        public int CurrentSheetIndex
        {
            get
            {
                return m_currentSheetIndex;
            }
            set
            {
                this.OnSetCurrentSheetIndex(value, true);
            }
        }

        /// <summary>
        /// Moves to a new sheet, redraws it and, if asked, queues a page-number update. It refuses
        /// while a turn is in progress and ignores indexes outside 0 to item count / 2 other than
        /// -1.
        /// </summary>
        private void OnSetCurrentSheetIndex(int sheetIndex, bool blChangePageNum)
        {
            if (this.PageStatus != PageStatus.None)
            {
                //ページ処理実行中はページ移動させない。
                return;
            }
            if (m_currentSheetIndex != sheetIndex)
            {
                //ページ番号移動
                if (sheetIndex >= 0 && sheetIndex <= this.GetItemsCount() / 2)
                {
                    m_currentSheetIndex = sheetIndex;
                    this.RefreshSheetsContent();
                    if (blChangePageNum)
                    {
                        // Queued at Input priority instead of called inline, so PageNum is updated
                        // after the current dispatcher work. The resulting PageNum change maps
                        // back to this index and turns nothing.
                        this.Dispatcher.BeginInvoke(
                            new RefreshPageNumDelegate(this.RefreshPageNum),
                            System.Windows.Threading.DispatcherPriority.Input, null);
                    }
                }
                //ページ最初まで戻る
                else if (sheetIndex == -1)
                {
                    m_currentSheetIndex = sheetIndex;
                    this.HomeRefresh();
                }
             }
            this.IsHeadPage = sheetIndex == 0;
            this.IsTailPage = sheetIndex == this.LastSheetIndex;
        }

        /// <summary>
        /// 最後のシートのインデックス
        /// </summary>
        public int LastSheetIndex
        {
            // Uses integer division, so 9 items give 4 and 10 items give 5.
            get
            {
                return this.GetItemsCount() / 2;
            }
        }

        /// <summary>
        /// Holds the same bound as LastSheetIndex, compared with the current index.
        /// </summary>
        public bool IsLastSheet
        {
            get
            {
                return (CurrentSheetIndex == this.GetItemsCount() / 2);
            }
        }


        /// <summary>
        /// Maps page index to ViewPageInfo for what SwitchImage showed last time. It is kept only
        /// when mapped images are off, and serves to null the images of pages that drop out of
        /// view.
        /// </summary>
        private Dictionary<int, ViewPageInfo> m_prevView = new Dictionary<int, ViewPageInfo>();

        #region overrides
        /// <summary>
        /// SetDefaultValue first moves a right-bound book to its cover index. An index left past
        /// the new end is then clamped through the setter; otherwise the current sheet is redrawn
        /// for the new items. For example, shrinking from 20 to 6 items while at sheet 8 moves the
        /// index to sheet 3.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            this.SetDefaultValue();

            if (this.CheckCurrentSheetIndex())
            {
                this.CurrentSheetIndex = this.GetItemsCount() / 2;
            }
            else
            {
                this.RefreshSheetsContent();
            }
        }

        /// <summary>
        /// Runs the same sequence as OnItemsChanged when a new source is assigned.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            this.SetDefaultValue();

            if (this.CheckCurrentSheetIndex())
            {
                this.CurrentSheetIndex = this.GetItemsCount() / 2;
            }
            else
            {
                this.RefreshSheetsContent();
            }
        }
        #endregion

        /// <summary>
        /// For right binding, moves to store count / 2 without queuing a page-number update. Right
        /// binding puts item 0 on the left face at that index, so the book opens on its cover. Left
        /// binding keeps the current index, and a turn in progress blocks the move as usual.
        /// </summary>
        private void SetDefaultValue()
        {
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (imgStore != null)
            {
                BindingType bindingType = imgStore.Binding;

                if (bindingType == BindingType.Right)
                {
                    this.OnSetCurrentSheetIndex(imgStore.Count / 2, false);
                }
            }
        }

        /// <summary>
        /// Returns true when the index lies past the last sheet; it is virtual so a subclass can
        /// change when clamping happens.
        /// </summary>
        protected virtual bool CheckCurrentSheetIndex()
        {
            return (this.CurrentSheetIndex > this.GetItemsCount() / 2);
        }

        /// <summary>
        /// An ICollection gives its Count directly, any other enumerable is walked once to count
        /// it, and without an ItemsSource the Items collection is used. Every sheet computation
        /// here divides this value by 2.
        /// </summary>
        public int GetItemsCount()
        {
            if (this.ItemsSource != null)
            {
                if (this.ItemsSource is ICollection)
                {
                    return ((ICollection)this.ItemsSource).Count;
                }
                else
                {
                    int i = 0;
                    foreach (object d in this.ItemsSource)
                    {
                        i++;
                    }
                    return i;
                }
            }
            else
            {
                return this.Items.Count;
            }
        }

        /// <summary>
        /// Left binding puts the last item of the whole sheets on the left and item 0 on the right,
        /// and right binding swaps them. For 10 items, left binding shows 9 and 0, and all other
        /// slots are cleared.
        /// </summary>
        private void HomeRefresh()
        {
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (imgStore == null)
            {
                return;
            }
            bool isRightBinding = (imgStore.Binding == BindingType.Right);
            int itemsCount = this.GetItemsCount();
            int sheetCount = itemsCount / 2;
            int[] leftIndexs = new int[] 
            { 
                (isRightBinding ? 0 : sheetCount * 2 - 1), 
                Contents.NotUseKey,
                Contents.NotUseKey
            };
            int[] rightIndexs = new int[] 
            {
                (isRightBinding ? sheetCount * 2 - 1 : 0), 
                Contents.NotUseKey,
                Contents.NotUseKey
            };

            this.SwitchImage(leftIndexs, rightIndexs);
        }

        /// <summary>
        /// Prepares a jump of two or more sheets for a single animated turn. It moves the index to
        /// the sheet next to the target, keeps the visible faces and loads the target's pages into
        /// the leaf about to turn. It returns true only when it did so.
        /// </summary>
        private bool ImageRefresh(int fromSheetIndex, int toSheetIndex)
        {
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (this.m_contentsRef == null || imgStore == null)
            {
                return false;
            }

            bool isRightBinding = (imgStore.Binding == BindingType.Right);
            int[] leftIndexs = new int[] 
            {
                Contents.NotUseKey,
                Contents.NotUseKey, 
                Contents.NotUseKey
            };
            int[] rightIndexs = new int[] 
            {
                Contents.NotUseKey, 
                Contents.NotUseKey, 
                Contents.NotUseKey
            };
            int itemsCount = this.GetItemsCount();
            int sheetCount = itemsCount / 2;

            // The same or an adjacent sheet needs no preparation, because the normal turn already
            // carries the right pages.
            if ((fromSheetIndex == toSheetIndex
                || Math.Abs(fromSheetIndex - toSheetIndex) == 1))
            {
                return false;
            }

            if (fromSheetIndex > toSheetIndex)
            {
                this.m_currentSheetIndex = toSheetIndex + 1;
                // Slot 0 on both sides keeps what is on screen now, so the turn starts from the
                // spread of the original sheet.
                rightIndexs[0] = NotSwitchKey;
                leftIndexs[0] = NotSwitchKey;
                if (isRightBinding)
                {
                    // Slot 1 is the back of the turning leaf and slot 2 the page beneath it. In
                    // left binding with 10 items, a jump from 4 to 1 sets the index to 2 and loads
                    // items 2 and 1, the right and left faces of sheet 1.
                    leftIndexs[1] = (sheetCount - this.m_currentSheetIndex) * 2 + 1;
                    leftIndexs[2] = (sheetCount - this.m_currentSheetIndex) * 2 + 2;
                }
                else
                {
                    leftIndexs[1] = (m_currentSheetIndex - 1) * 2;
                    leftIndexs[2] = (m_currentSheetIndex - 1) * 2 - 1;
                }
                // Landing on an end sheet leaves nothing beneath the turning leaf, so slot 2 is
                // cleared and hidden and the stack on that side is drawn empty.
                if (toSheetIndex == sheetCount || toSheetIndex == 0)
                {
                    this.m_contentsRef.LeftContentsPage2.Visibility = Visibility.Hidden;
                    this.m_contentsRef.LeftThick.ThickPage = 0;
                    leftIndexs[2] = -1;
                }
                else
                {
                    this.m_contentsRef.LeftContentsPage2.Visibility = Visibility.Visible;
                }
            }
            else
            {
                this.m_currentSheetIndex = toSheetIndex - 1;
                rightIndexs[0] = NotSwitchKey;
                leftIndexs[0] = NotSwitchKey;
                if (isRightBinding)
                {
                    rightIndexs[1] = (sheetCount - this.m_currentSheetIndex) * 2 - 2;
                    rightIndexs[2] = (sheetCount - this.m_currentSheetIndex) * 2 - 3;
                }
                else
                {
                    // In left binding with 10 items, a jump from 1 to 4 sets the index to 3 and
                    // loads items 7 and 8, the left and right faces of sheet 4.
                    rightIndexs[1] = (this.m_currentSheetIndex) * 2 + 1;
                    rightIndexs[2] = (this.m_currentSheetIndex) * 2 + 2;
                }

                // A jump from 1 to 5 would load item 10 into slot 2, which is past the last item,
                // so this branch clears that slot.
                if (toSheetIndex == sheetCount || toSheetIndex == 0)
                {
                    this.m_contentsRef.RightContentsPage2.Visibility = Visibility.Hidden;
                    this.m_contentsRef.RightThick.ThickPage = 0;
                    rightIndexs[2] = -1;
                }
                else
                {
                    this.m_contentsRef.RightContentsPage2.Visibility = Visibility.Visible;
                }
            }

            this.SwitchImage(leftIndexs, rightIndexs);

            return true;
        }

        /// <summary>
        /// ページの中身を最新ページに。
        /// </summary>
        private void RefreshSheetsContent()
        {
            // Recomputes every slot and visibility for m_currentSheetIndex from scratch. The
            // locals start as visible and NotUseKey, only the end-sheet cases narrow them, and all
            // of them are written to the template parts at once at the end.
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (this.m_contentsRef == null || imgStore == null)
            {
                return;
            }
            bool isRightBinding = (imgStore.Binding == BindingType.Right);
            int[] leftIndexs = new int[] 
            { 
                Contents.NotUseKey, 
                Contents.NotUseKey, 
                Contents.NotUseKey 
            };
            int[] rightIndexs = new int[] 
            { 
                Contents.NotUseKey, 
                Contents.NotUseKey, 
                Contents.NotUseKey 
            };
            Visibility leftContentsVisibility = Visibility.Visible;
            Visibility rightContentsVisibility = Visibility.Visible;
            bool _leftFill = false;
            bool _rightFill = false;
            Visibility leftPage0Visibility = Visibility.Visible;
            Visibility leftPage1Visibility = Visibility.Visible;
            Visibility leftPage2Visibility = Visibility.Visible;
            Visibility rightPage0Visibility = Visibility.Visible;
            Visibility rightPage1Visibility = Visibility.Visible;
            Visibility rightPage2Visibility = Visibility.Visible;

            int itemsCount = this.GetItemsCount();
            int sheetCount = itemsCount / 2;
            // AllSheetCount is rewritten on every refresh as item count / 2.
            this.AllSheetCount = sheetCount;
            bool isOddNumber = (itemsCount % 2 == 1);

            // At sheet 1 the left leaf has no page beneath it.
            leftPage2Visibility =
                (this.m_currentSheetIndex == 1 ? Visibility.Hidden : Visibility.Visible);
            // At the last sheet with an even item count there is no item for the right face, for
            // example item 10 of 10 at sheet 5. The right half hides and the left half fills.
            if (this.m_currentSheetIndex == sheetCount)
            {
                if (!isOddNumber)
                {
                    rightContentsVisibility = Visibility.Hidden;
                    _leftFill = true;
                    _rightFill = false;
                }
            }
            else if (this.m_currentSheetIndex == sheetCount - 1)
            {
                if (!isOddNumber)
                {
                    rightPage2Visibility = Visibility.Hidden;
                }
            }

            // Sheet 0 is the closed front: the left half is hidden and disabled, and the right
            // half fills.
            if (this.m_currentSheetIndex == 0)
            {
                m_contentsRef.LeftContents.IsEnabled = false;

                leftContentsVisibility = Visibility.Hidden;
                _leftFill = false;
                _rightFill = true;
            }
            else
            {
                if (isRightBinding)
                {
                    // Right binding counts items down from the cover. With 10 items at sheet 4,
                    // the left slots get 2, 3 and 4 and the right slots get 1, 0 and -1, and the
                    // last of these is cleared.
                    leftIndexs[0] = (sheetCount - this.CurrentSheetIndex) * 2;
                    leftIndexs[1] = (sheetCount - this.CurrentSheetIndex) * 2 + 1;
                    leftIndexs[2] = (sheetCount - this.CurrentSheetIndex) * 2 + 2;
                }
                else
                {
                    // Left binding with sheet 2 gives left slots 3, 2 and 1 and right slots 4, 5
                    // and 6.
                    leftIndexs[0] = (this.CurrentSheetIndex - 1) * 2 + 1;
                    leftIndexs[1] = (this.CurrentSheetIndex - 1) * 2;
                    leftIndexs[2] = (this.CurrentSheetIndex - 1) * 2 - 1;
                }
                m_contentsRef.LeftContents.IsEnabled = true;
            }
            // Right slots are filled only below the last sheet; at the last sheet they stay
            // NotUseKey and are cleared.
            if (isRightBinding && this.CurrentSheetIndex < sheetCount && this.CurrentSheetIndex >= 0)
            {
                rightIndexs[0] = (sheetCount - this.CurrentSheetIndex) * 2 - 1;
                rightIndexs[1] = (sheetCount - this.CurrentSheetIndex) * 2 - 2;
                rightIndexs[2] = (sheetCount - this.CurrentSheetIndex) * 2 - 3;
            }
            else if (this.CurrentSheetIndex < sheetCount && this.CurrentSheetIndex >= 0)
            {
                rightIndexs[0] = this.CurrentSheetIndex * 2;
                rightIndexs[1] = this.CurrentSheetIndex * 2 + 1;
                rightIndexs[2] = this.CurrentSheetIndex * 2 + 2;
            }

            this.SwitchImage(leftIndexs, rightIndexs);

            m_contentsRef.LeftContents.Visibility = leftContentsVisibility;
            m_contentsRef.RightContents.Visibility = rightContentsVisibility;
            m_contentsRef.LeftContents.IsFillPage = _leftFill;
            m_contentsRef.RightContents.IsFillPage = _rightFill;
            m_contentsRef.LeftContentsPage0.Visibility = leftPage0Visibility;
            m_contentsRef.LeftContentsPage1.Visibility = leftPage1Visibility;
            m_contentsRef.LeftContentsPage2.Visibility = leftPage2Visibility;
            m_contentsRef.RightContentsPage0.Visibility = rightPage0Visibility;
            m_contentsRef.RightContentsPage1.Visibility = rightPage1Visibility;
            m_contentsRef.RightContentsPage2.Visibility = rightPage2Visibility;
            // Each stack shows the sheets already on its side: at sheet 2 of 5, 2 on the left and
            // 3 on the right.
            m_contentsRef.LeftThick.ThickPage = m_currentSheetIndex;
            m_contentsRef.RightThick.ThickPage = sheetCount - this.m_currentSheetIndex;

            m_contentsRef.LeftContents.PageThicknessRate = 0.5;
            m_contentsRef.RightContents.PageThicknessRate = 0.5;
        }

        /// <summary>
        /// Fills or keeps the three presenters on each side from index arrays holding item indexes
        /// or the two marker keys. When mapped images are off, it also releases images that left
        /// the view. Both arrays must have three entries.
        /// </summary>
        private void SwitchImage(int[] leftPageIndexs, int[] rightPageIndexs)
        {
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (imgStore == null)
            {
                return;
            }

            Contents.ContentsPageRef refs = this.m_contentsRef;

            bool isNeedRemoveMappedCollection = !BookletPreviewDialog.UserFileMappedImage; // 前後のリストに重複していない画像は Dispose させる
            ContentPresenter[] leftPages = new ContentPresenter[]
                { refs.LeftContentsPage0, refs.LeftContentsPage1, refs.LeftContentsPage2 };
            ContentPresenter[] rightPages = new ContentPresenter[]
                { refs.RightContentsPage0, refs.RightContentsPage1, refs.RightContentsPage2 };

            Dictionary<int, ViewPageInfo> newView = null;
            if (isNeedRemoveMappedCollection)
            {
                newView = new Dictionary<int, ViewPageInfo>();
            }

            ViewPageInfo info = null;
            int pIndex = 0;

            // Slots are handled from 2 down to 0 on both sides. Where one page index lands in two
            // slots, the first one reached stays in newView.
            for (int i = 2; i >= 0; i--)
            {
                if (leftPageIndexs[i] == NotSwitchKey)
                {
                    // Kept content is read back from the presenter so it stays in the new view
                    // list and is not released below.
                    info = leftPages[i].Content as ViewPageInfo;
                    pIndex = imgStore.GetPageIndex(info);

                    if (isNeedRemoveMappedCollection && info != null &&
                        !newView.ContainsKey(pIndex))
                    {
                        newView.Add(pIndex, info);
                    }
                }
                else if (leftPageIndexs[i] != NotUseKey)
                {
                    // The presenter is passed in so the store can fill that slot, and the returned
                    // info is recorded under the store's page index.
                    info = imgStore.GetPageImageAsync(leftPageIndexs[i], leftPages[i]);
                    pIndex = imgStore.GetPageIndex(info);

                    if (isNeedRemoveMappedCollection && info != null &&
                        !newView.ContainsKey(pIndex))
                    {
                        newView.Add(pIndex, info);
                    }
                }
                else
                {
                    leftPages[i].Content = null;
                }

                if (rightPageIndexs[i] == NotSwitchKey)
                {
                    info = rightPages[i].Content as ViewPageInfo;
                    pIndex = imgStore.GetPageIndex(info);

                    if (isNeedRemoveMappedCollection && info != null &&
                        !newView.ContainsKey(pIndex))
                    {
                        newView.Add(pIndex, info);
                    }
                }
                else if (rightPageIndexs[i] != NotUseKey)
                {
                    info = imgStore.GetPageImageAsync(rightPageIndexs[i], rightPages[i]);
                    pIndex = imgStore.GetPageIndex(info);

                    if (isNeedRemoveMappedCollection && info != null &&
                        !newView.ContainsKey(pIndex))
                    {
                        newView.Add(pIndex, info);
                    }
                }
                else
                {
                    rightPages[i].Content = null;
                }
            }

            if (isNeedRemoveMappedCollection)
            {
                // Any page recorded last time but not now has its ImageSource nulled so its image
                // can be freed. Pages visible in both lists keep theirs.
                foreach (KeyValuePair<int, ViewPageInfo> keyOld in this.m_prevView)
                {
                    if (!newView.ContainsKey(keyOld.Key))
                    {
                        keyOld.Value.ImageSource = null;
                    }
                }
                this.m_prevView = newView;
            }

            // Runs two full collections around WaitForPendingFinalizers after every switch, on the
            // calling thread; the second collection reclaims objects whose finalizers ran in
            // between.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
       
        /// <summary>
        /// 呼びだされた時点のページ番号を更新
        /// </summary>
        private void RefreshPageNum()
        {
            // Derives the page number from the current sheet with the inverse of the mapping in
            // PageNumPropertyChangedCallback, so writing it back maps to the same index.
            BookletImageStore imgStore = this.ItemsSource as BookletImageStore;
            if (this.m_contentsRef == null || imgStore == null)
            {
                return;
            }

            bool isRightBinding = (imgStore.Binding == BindingType.Right);

            int itemsCount = this.GetItemsCount();
            int sheetCount = itemsCount / 2;
            int pageNumber = 0;
            int maxPageNum = 0;
            bool changed = false;
            // With duplex and right binding, 5 sheets at index 3 give (5 - 3) * 2 - 1 = 3.
            // Comparing halves treats PageNum 2 and 3 as the same sheet, so a number on either
            // page of that sheet is left alone.
            if (imgStore.IsDuplex && isRightBinding != false)
            {
                pageNumber = (sheetCount - this.CurrentSheetIndex) * 2 - 1;
                maxPageNum = imgStore.Document.PageCount + 1;
                changed = (pageNumber <= 0 ||
                            (this.PageNum / 2) != pageNumber / 2 ||
                            this.PageNum == null);
            }
            else if (isRightBinding)
            {
                pageNumber = (sheetCount - this.CurrentSheetIndex);
                maxPageNum = imgStore.Document.PageCount;
                changed = (this.PageNum != pageNumber || this.PageNum == null);
            }
            else if (imgStore.IsDuplex)
            {
                pageNumber = (this.CurrentSheetIndex) * 2 - 1;
                maxPageNum = imgStore.Document.PageCount + 1;
                changed = (pageNumber <= 0 ||
                            (this.PageNum / 2) != pageNumber / 2 ||
                            this.PageNum == null);
            }
            else
            {
                pageNumber = (this.CurrentSheetIndex);
                maxPageNum = imgStore.Document.PageCount;
                changed = (this.PageNum != pageNumber || this.PageNum == null);
            }

            // Numbers outside 1 to the maximum become null; for example, duplex left binding at
            // sheet 0 gives -1.
            if (changed)
            {
                if (pageNumber > 0 && pageNumber <= maxPageNum)
                {
                    this.PageNum = pageNumber;
                }
                else
                {
                    this.PageNum = null;
                }
            }
        }

        #region コンテンツページ制御

        /// <summary>
        /// Ignores the press while either half is dropping or turning a leaf. Otherwise it raises
        /// the left stack above the right so that side draws on top.
        /// </summary>
        private void OnLeftMouseDown(object sender, MouseButtonEventArgs args)
        {
            if (this.m_contentsRef.LeftContents.Status == PageStatus.DropAnimation ||
                this.m_contentsRef.LeftContents.Status == PageStatus.TurnAnimation ||
                this.m_contentsRef.RightContents.Status == PageStatus.DropAnimation ||
                this.m_contentsRef.RightContents.Status == PageStatus.TurnAnimation)
            {
                return;
            }
            System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.LeftThick, 1);
            System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.RightThick, 0);
        }

        /// <summary>
        /// Mirrors the left handler, raising the right stack above the left.
        /// </summary>
        private void OnRightMouseDown(object sender, MouseButtonEventArgs args)
        {
            if (this.m_contentsRef.LeftContents.Status == PageStatus.DropAnimation ||
                this.m_contentsRef.LeftContents.Status == PageStatus.TurnAnimation ||
                this.m_contentsRef.RightContents.Status == PageStatus.DropAnimation ||
                this.m_contentsRef.RightContents.Status == PageStatus.TurnAnimation)
            {
                return;
            }
            System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.LeftThick, 0);
            System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.RightThick, 1);
        }

        private void OnLeftPageTurned(object sender, RoutedEventArgs args)
        {
            // Goes through the setter, so the step is dropped while PageStatus is not None, and
            // from sheet 0 it reaches -1 and HomeRefresh.
            this.CurrentSheetIndex--;
        }

        private void OnRightPageTurned(object sender, RoutedEventArgs args)
        {
            // Goes through the setter, so a step past the last sheet is ignored by its range
            // check.
            this.CurrentSheetIndex++;
        }

        private void AnimateToLeftSheet()
        {
            DoubleAnimation animX = new DoubleAnimation(this.Width / 4, new Duration(TimeSpan.FromMilliseconds(500)));

            BezierSegment segmentScaleX = new BezierSegment(new Point(0, 1), new Point(1, 0.5), new Point(2, 1), true);
            PathGeometry pathScaleX = new PathGeometry();
            PathFigure figScaleX = new PathFigure();
            figScaleX.StartPoint = new Point(0, 1);
            figScaleX.Segments.Add(segmentScaleX);
            figScaleX.IsClosed = false;
            pathScaleX.Figures.Add(figScaleX);
            DoubleAnimationUsingPath aniScaleX = new DoubleAnimationUsingPath();
            aniScaleX.PathGeometry = pathScaleX;
            aniScaleX.Source = PathAnimationSource.Y;
            aniScaleX.Duration = new Duration(TimeSpan.FromMilliseconds(500));

            translate.BeginAnimation(TranslateTransform.XProperty, animX);
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, aniScaleX);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, aniScaleX);
        }

        private void AnimateToRightSheet()
        {
            DoubleAnimation animX = new DoubleAnimation(-this.Width / 4, new Duration(TimeSpan.FromMilliseconds(500)));

            BezierSegment segmentScaleX = new BezierSegment(new Point(0, 1), new Point(1, 0.5), new Point(2, 1), true);
            PathGeometry pathScaleX = new PathGeometry();
            PathFigure figScaleX = new PathFigure();
            figScaleX.StartPoint = new Point(0, 1);
            figScaleX.Segments.Add(segmentScaleX);
            figScaleX.IsClosed = false;
            pathScaleX.Figures.Add(figScaleX);
            DoubleAnimationUsingPath aniScaleX = new DoubleAnimationUsingPath();
            aniScaleX.PathGeometry = pathScaleX;
            aniScaleX.Source = PathAnimationSource.Y;
            aniScaleX.Duration = new Duration(TimeSpan.FromMilliseconds(500));

            translate.BeginAnimation(TranslateTransform.XProperty, animX);
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, aniScaleX);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, aniScaleX);
        }

        /// <summary>
        /// Acts only when a next sheet exists: it raises the right stack and has the right half
        /// turn its leaf from the chosen corner over the given number of milliseconds. This method
        /// does not change the index itself.
        /// </summary>
        public void AnimateToNextPage(bool fromTop, int duration)
        {
            if ((this.CurrentSheetIndex + 1) <= this.GetItemsCount() / 2)
            {
                System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.LeftThick, 0);
                System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.RightThick, 1);
                this.m_contentsRef.RightContents.AutoTurnPage(fromTop ? CornerOrigin.TopRight : CornerOrigin.BottomRight, duration);
            }
        }

        /// <summary>
        /// Mirrors AnimateToNextPage on the left half; it acts only above sheet 0.
        /// </summary>
        public void AnimateToPreviousPage(bool fromTop, int duration)
        {
            if (this.CurrentSheetIndex > 0)
            {
                System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.RightThick, 0);
                System.Windows.Controls.Panel.SetZIndex(this.m_contentsRef.LeftThick, 1);
                this.m_contentsRef.LeftContents.AutoTurnPage(fromTop ? CornerOrigin.TopLeft : CornerOrigin.BottomLeft, duration);
            }
        }
        #endregion

        /// <summary>
        /// Null until Book_Loaded runs; the refresh methods that check it return quietly before
        /// load.
        /// </summary>
        private ContentsPageRef m_contentsRef;

        /// <summary>
        /// Holds the template parts. As the slot indexes built in RefreshSheetsContent and
        /// ImageRefresh show, page0 of each half holds the visible face, page1 the back of the leaf
        /// being turned and page2 the page uncovered beneath it.
        /// </summary>
        private class ContentsPageRef
        {
            public ContentsPage LeftContents
            {
                get;
                set;
            }
            public ContentsPage RightContents
            {
                get;
                set;
            }
            public ContentPresenter LeftContentsPage0
            {
                get;
                set;
            }
            public ContentPresenter LeftContentsPage1
            {
                get;
                set;
            }
            public ContentPresenter LeftContentsPage2
            {
                get;
                set;
            }
            public ContentPresenter RightContentsPage0
            {
                get;
                set;
            }
            public ContentPresenter RightContentsPage1
            {
                get;
                set;
            }
            public ContentPresenter RightContentsPage2
            {
                get;
                set;
            }

            public ContentsThick LeftThick
            {
                get;
                set;
            }

            public ContentsThick RightThick
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Resolves the template parts, attaches the shared status delegates, sets each half's
        /// default turning corner and draws the current sheet. It runs on every Loaded and rebuilds
        /// the part references each time.
        /// </summary>
        private void Book_Loaded(object sender, RoutedEventArgs e)
        {
            this.m_contentsRef = new ContentsPageRef();
            this.m_contentsRef.LeftContents = this.GetTemplateChild("leftContents") as ContentsPage;
            this.m_contentsRef.RightContents = this.GetTemplateChild("rightContents") as ContentsPage;

            this.m_contentsRef.LeftContentsPage0 = this.m_contentsRef.LeftContents.FindName("page0") as ContentPresenter;
            this.m_contentsRef.LeftContentsPage1 = this.m_contentsRef.LeftContents.FindName("page1") as ContentPresenter;
            this.m_contentsRef.LeftContentsPage2 = this.m_contentsRef.LeftContents.FindName("page2") as ContentPresenter;

            this.m_contentsRef.RightContentsPage0 = this.m_contentsRef.RightContents.FindName("page0") as ContentPresenter;
            this.m_contentsRef.RightContentsPage1 = this.m_contentsRef.RightContents.FindName("page1") as ContentPresenter;
            this.m_contentsRef.RightContentsPage2 = this.m_contentsRef.RightContents.FindName("page2") as ContentPresenter;

            this.m_contentsRef.LeftThick = this.GetTemplateChild("leftThick") as ContentsThick;
            this.m_contentsRef.RightThick = this.GetTemplateChild("rightThick") as ContentsThick;

            if (this.m_contentsRef.LeftContents == null || this.m_contentsRef.RightContents == null)
            {
                return;
            }

            // Both halves read and write one status kept on this control.
            this.m_contentsRef.LeftContents.GetStatus += new Read<PageStatus>(GetStatus);
            this.m_contentsRef.LeftContents.SetStatus += new Action<PageStatus>(SetStatus);
            this.m_contentsRef.RightContents.GetStatus += new Read<PageStatus>(GetStatus);
            this.m_contentsRef.RightContents.SetStatus += new Action<PageStatus>(SetStatus);

            // Each half turns from its outer bottom corner by default.
            this.m_contentsRef.RightContents.m_origin = CornerOrigin.BottomRight;
            this.m_contentsRef.LeftContents.m_origin = CornerOrigin.BottomLeft;
            this.m_contentsRef.LeftThick.ContentsPageStatus = PageStatus.None;
            this.m_contentsRef.RightThick.ContentsPageStatus = PageStatus.None;
            this.RefreshSheetsContent();
        }

        private PageStatus GetStatus()
        {
            return this.PageStatus;
        }

        /// <summary>
        /// Copies the status to both stacks so they follow the turn state, and to PageStatus, which
        /// blocks index changes until it returns to None.
        /// </summary>
        private void SetStatus(PageStatus status)
        {
            this.PageStatus = status;
            this.m_contentsRef.LeftThick.ContentsPageStatus = status;
            this.m_contentsRef.RightThick.ContentsPageStatus = status;
        }

        /// <summary>
        /// Each call flips CurrentPage, and only the call that lands on LeftSheet animates a turn.
        /// From the default RightSheet, the first call turns and the second only flips back.
        /// </summary>
        public void MoveToNextPage()
        {
            this.CurrentPage = this.CurrentPage == BookCurrentPage.LeftSheet ? BookCurrentPage.RightSheet : BookCurrentPage.LeftSheet;
            if (this.CurrentPage == BookCurrentPage.LeftSheet)
            {
                this.AnimateToNextPage(false, 600);
            }
        }

        /// <summary>
        /// Only the flip to RightSheet animates. From the default RightSheet, the first call only
        /// flips to LeftSheet and the second turns back one sheet.
        /// </summary>
        public void MoveToPreviousPage()
        {
            this.CurrentPage = this.CurrentPage == BookCurrentPage.LeftSheet ? BookCurrentPage.RightSheet : BookCurrentPage.LeftSheet;
            if (this.CurrentPage == BookCurrentPage.RightSheet)
            {
                this.AnimateToPreviousPage(false, 600);
            }
        }
        /// <summary>
        /// ImageRefresh moves a distant index to sheet 1 and loads sheet 0's pages into the turning
        /// leaf, so a single left turn reaches sheet 0. From sheet 1 this is a plain turn.
        /// </summary>
        public void MoveHead()
        {
            if (this.CurrentSheetIndex == 0)
            {
                return;
            }
            this.ImageRefresh(this.CurrentSheetIndex, 0);

            this.AnimateToPreviousPage(false, 600);
        }

        /// <summary>
        /// From sheet 1 of 5 (10 items), ImageRefresh sets the index to 4, loads item 9 as the
        /// leaf's back and clears slot 2, so one right turn reaches sheet 5.
        /// </summary>
        public void MoveTail()
        {
            int itemControlCount = this.GetItemsCount();
            int sheetCount = itemControlCount / 2;
            if (this.CurrentSheetIndex == sheetCount)
            {
                return;
            }
            this.ImageRefresh(this.CurrentSheetIndex, sheetCount);

            this.AnimateToNextPage(false, 600);
        }
    }
}
