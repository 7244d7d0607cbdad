using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galsavo.Preview.Imaging;

namespace Galsavo.Preview.ContentsView
{
    /// <summary>
    /// 見開きの片側の一枚(めくるページ)
    /// </summary>
    /// <remarks>
    /// A turn moves the leaf's corner from its origin across the spine to the mirrored corner on
    /// the other side. The fold is the perpendicular bisector between the origin and the moving
    /// corner: page0 keeps the part beyond the fold, page1 shows the folded part reflected across
    /// it, and the page beneath (page2) shows through where the leaf has lifted.
    /// </remarks>
    public partial class ContentsPage : ContentControl
    {
        #region Events

        /// <summary>
        /// めくり終えたときに発生するイベント
        /// </summary>
        public static readonly RoutedEvent PageTurnedEvent = EventManager.RegisterRoutedEvent(
            "PageTurned", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ContentsPage));

        public event RoutedEventHandler PageTurned
        {
            add { AddHandler(PageTurnedEvent, value); }
            remove { RemoveHandler(PageTurnedEvent, value); }
        }

        /// <summary>見開き全体のページ状態を読み出す</summary>
        public event Read<PageStatus> GetStatus;

        /// <summary>見開き全体のページ状態を設定する</summary>
        public event Action<PageStatus> SetStatus;

        #endregion

        #region DependencyProperty

        /// <summary>
        /// 片側だけが表示されている(表紙を開いた直後、裏表紙の直前)ページか
        /// </summary>
        public static readonly DependencyProperty IsFillPageProperty = DependencyProperty.Register(
            "IsFillPage", typeof(bool), typeof(ContentsPage),
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(ShadePropertyChangedCallback)));

        public bool IsFillPage
        {
            get { return (bool)GetValue(IsFillPageProperty); }
            set { SetValue(IsFillPageProperty, value); }
        }

        /// <summary>
        /// ページの厚みの割合。めくるときの陰影の幅(ページ幅に対する割合)になる
        /// </summary>
        public static readonly DependencyProperty PageThicknessRateProperty = DependencyProperty.Register(
            "PageThicknessRate", typeof(double), typeof(ContentsPage),
            new FrameworkPropertyMetadata(0.5, new PropertyChangedCallback(ShadePropertyChangedCallback)));

        public double PageThicknessRate
        {
            get { return (double)GetValue(PageThicknessRateProperty); }
            set { SetValue(PageThicknessRateProperty, value); }
        }

        /// <summary>
        /// めくりの進み具合(0: 開始前, 1: 反対側まで移動)
        /// </summary>
        private static readonly DependencyProperty TurnProgressProperty = DependencyProperty.Register(
            "TurnProgress", typeof(double), typeof(ContentsPage),
            new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(TurnProgressPropertyChangedCallback)));

        private static void ShadePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ContentsPage)obj).UpdateSpineShade();
        }

        private static void TurnProgressPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ContentsPage)obj).UpdateTurn((double)args.NewValue);
        }

        #endregion

        #region Fields

        /// <summary>
        /// マウスでめくるときの角。Contents が左右のページに設定する
        /// </summary>
        public CornerOrigin m_origin = CornerOrigin.BottomRight;

        /// <summary>めくっている角</summary>
        private CornerOrigin m_turnOrigin;

        #endregion

        public ContentsPage()
        {
            InitializeComponent();
            Loaded += (sender, e) => UpdateSpineShade();
        }

        /// <summary>
        /// このページの状態
        /// </summary>
        public PageStatus Status { get; private set; }

        /// <summary>
        /// 左側のページか(めくる向きと背の位置が決まる)
        /// </summary>
        private bool IsLeftPage
        {
            get { return AsyncImage.GetIsLeftContents(this); }
        }

        /// <summary>
        /// 指定した角から、指定した時間(ミリ秒)でページをめくる
        /// </summary>
        public void AutoTurnPage(CornerOrigin fromCorner, int duration)
        {
            // Only one leaf of the spread may move at a time.
            if (Status != PageStatus.None || (GetStatus != null && GetStatus() != PageStatus.None))
            {
                return;
            }
            m_turnOrigin = fromCorner;
            ChangeStatus(PageStatus.TurnAnimation);

            DoubleAnimation turn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(duration)));
            turn.EasingFunction = new SineEase() { EasingMode = EasingMode.EaseInOut };
            turn.Completed += (sender, e) => OnTurnCompleted();
            BeginAnimation(TurnProgressProperty, turn);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            AutoTurnPage(m_origin, 600);
        }

        private void ChangeStatus(PageStatus status)
        {
            Status = status;
            if (SetStatus != null)
            {
                SetStatus(status);
            }
        }

        /// <summary>
        /// The leaf lies flat again before the status returns to None, and PageTurned is raised
        /// last, so the handler can change the spread at once.
        /// </summary>
        private void OnTurnCompleted()
        {
            BeginAnimation(TurnProgressProperty, null);
            SetValue(TurnProgressProperty, 0.0);
            ChangeStatus(PageStatus.None);
            RaiseEvent(new RoutedEventArgs(PageTurnedEvent, this));
        }

        /// <summary>
        /// 背側の陰影を設定する。片側だけのページには背がないので陰影を付けない
        /// </summary>
        private void UpdateSpineShade()
        {
            spineShade.Visibility = IsFillPage ? Visibility.Hidden : Visibility.Visible;
            spineShade.Opacity = Math.Min(1.0, PageThicknessRate * 2);
            // The gradient darkens towards the spine: the right edge of a left page, the left edge
            // of a right page.
            spineShadeBrush.StartPoint = new Point(IsLeftPage ? 0 : 1, 0);
            spineShadeBrush.EndPoint = new Point(IsLeftPage ? 1 : 0, 0);
        }

        /// <summary>
        /// めくりの進み具合に合わせて折り目、各面の切り抜きと陰影を更新する
        /// </summary>
        private void UpdateTurn(double progress)
        {
            double width = RenderSize.Width;
            double height = RenderSize.Height;
            if (progress <= 0 || width <= 0 || height <= 0)
            {
                page0.Clip = null;
                flap.Visibility = Visibility.Hidden;
                underShade.Visibility = Visibility.Hidden;
                return;
            }
            if (progress >= 0.5 && Status == PageStatus.TurnAnimation)
            {
                // Past the middle the leaf falls onto the other side.
                ChangeStatus(PageStatus.DropAnimation);
            }

            bool fromLeft = (m_turnOrigin == CornerOrigin.TopLeft || m_turnOrigin == CornerOrigin.BottomLeft);
            bool fromTop = (m_turnOrigin == CornerOrigin.TopLeft || m_turnOrigin == CornerOrigin.TopRight);
            Point origin = new Point(fromLeft ? 0 : width, fromTop ? 0 : height);
            // The corner travels across the spine to its mirror image and is lifted on the way, so
            // the fold runs slanted while the leaf is up.
            double lift = height * 0.25 * Math.Sin(Math.PI * progress);
            Point corner = new Point(
                origin.X + (fromLeft ? 2 : -2) * width * progress,
                origin.Y + (fromTop ? lift : -lift));

            Vector normal = corner - origin;
            Point middle = origin + normal / 2;
            Point[] page = new Point[] { new Point(0, 0), new Point(width, 0), new Point(width, height), new Point(0, height) };
            Point[] kept = ClipByHalfPlane(page, middle, normal);
            Point[] folded = ClipByHalfPlane(page, middle, -normal);

            Matrix reflect = ReflectionMatrix(middle, new Vector(-normal.Y, normal.X));
            Point[] flapArea = new Point[folded.Length];
            for (int i = 0; i < folded.Length; i++)
            {
                flapArea[i] = reflect.Transform(folded[i]);
            }
            // The other face of the leaf is the mirror image of the visible face, and the fold
            // reflects it back, so page1 reads the right way round.
            Matrix flapTransform = new Matrix(-1, 0, 0, 1, width, 0);
            flapTransform.Append(reflect);

            page0.Clip = CreatePolygon(kept);
            underShade.Clip = CreatePolygon(folded);
            flap.Clip = CreatePolygon(flapArea);
            page1.RenderTransform = new MatrixTransform(flapTransform);
            flap.Visibility = Visibility.Visible;
            underShade.Visibility = Visibility.Visible;

            // Where the fold meets the two edges through the corner, measured from the corner.
            double u = Math.Abs(normal.X);
            double v = Math.Abs(normal.Y);
            double lengthSquared = normal.LengthSquared;
            double foldX = lengthSquared / (2 * u);
            double foldY = (v > 0) ? lengthSquared / (2 * v) : double.PositiveInfinity;
            double band = width * PageThicknessRate / 4;
            Point start;
            Point end;
            LinearGradientHelper.ComputePoints(width, height, foldX, foldY, band, band, m_turnOrigin, out start, out end);
            flapShadeBrush.StartPoint = start;
            flapShadeBrush.EndPoint = end;
            LinearGradientHelper.ComputePointsFromTop(width, height, foldX, foldY, band, band, m_turnOrigin, out start, out end);
            underShadeBrush.StartPoint = start;
            underShadeBrush.EndPoint = end;
        }

        /// <summary>
        /// 多角形のうち、点 linePoint を通り法線 normal の向きにある側を切り出す
        /// </summary>
        private static Point[] ClipByHalfPlane(Point[] polygon, Point linePoint, Vector normal)
        {
            System.Collections.Generic.List<Point> result = new System.Collections.Generic.List<Point>();
            for (int i = 0; i < polygon.Length; i++)
            {
                Point current = polygon[i];
                Point next = polygon[(i + 1) % polygon.Length];
                double dCurrent = (current - linePoint) * normal;
                double dNext = (next - linePoint) * normal;
                if (dCurrent >= 0)
                {
                    result.Add(current);
                }
                if ((dCurrent >= 0) != (dNext >= 0))
                {
                    result.Add(current + (next - current) * (dCurrent / (dCurrent - dNext)));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// 点 linePoint を通り向き direction の直線に関する鏡映の行列
        /// </summary>
        private static Matrix ReflectionMatrix(Point linePoint, Vector direction)
        {
            direction.Normalize();
            double xx = 2 * direction.X * direction.X - 1;
            double xy = 2 * direction.X * direction.Y;
            double yy = 2 * direction.Y * direction.Y - 1;
            Matrix matrix = new Matrix(xx, xy, xy, yy, 0, 0);
            Point moved = matrix.Transform(linePoint);
            matrix.OffsetX = linePoint.X - moved.X;
            matrix.OffsetY = linePoint.Y - moved.Y;
            return matrix;
        }

        private static Geometry CreatePolygon(Point[] points)
        {
            StreamGeometry geometry = new StreamGeometry();
            if (points.Length > 0)
            {
                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(points[0], true, true);
                    for (int i = 1; i < points.Length; i++)
                    {
                        context.LineTo(points[i], true, false);
                    }
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
