/*
 * Draws a book-edge thickness outside a page border: a spine strip on the left or right and a
 * strip below the page, each filled with a gray gradient and overlaid with thin translucent lines.
 * Both strips grow with the ratio ThickPage / AllSheetCount, scaled by SpineLength, and
 * IsLeftContents picks the side the spine sticks out on. OnRender takes the filled shapes from
 * CulcThickmGeometry and the lines from CulcThickLine, and both repeat the same stretch
 * arithmetic, so they must be changed together. The m_isEnagle flag decides whether anything
 * beyond the base Border is drawn; SetEnable recomputes it when ThickPage or ContentsPageStatus
 * changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Galsavo.Preview.ContentsView
{
	/// <summary>
	/// 見開きの厚み表現を行っているコントローラです。
	/// </summary>
	public sealed class ContentsThick : Border
	{
		/// <summary>
		/// Starts true, so the thickness is drawn until SetEnable clears it. It is a plain field,
		/// so setting it does not redraw; the redraw comes from AffectsRender on the property whose
		/// callback called SetEnable.
		/// </summary>
		private bool m_isEnagle = true;

		#region プロパティー定義
		/// <summary>
		/// 厚みページ数 依存関係プロパティー
		/// </summary>
		public static readonly DependencyProperty ThickPageProperty =
			DependencyProperty.Register("ThickPage"
				, typeof(int)
				, typeof(ContentsThick)
				, new FrameworkPropertyMetadata(
					0
					, FrameworkPropertyMetadataOptions.AffectsRender
					, new PropertyChangedCallback(ThickPagePropertyChangedCallback)));

		/// <summary>
		/// 厚みページ数を取得・設定します。
		/// </summary>
		public int ThickPage
		{
			get { return (int)GetValue(ThickPageProperty); }
			set { SetValue(ThickPageProperty, value); }
		}

		/// <summary>
		/// Whether the thickness shows depends on the page count too, so it is worked out again.
		/// </summary>
		private static void ThickPagePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			((ContentsThick)obj).SetEnable(((ContentsThick)obj).ContentsPageStatus);
		}

		/// <summary>
		/// 全シート数 依存関係プロパティー
		/// </summary>
		public static readonly DependencyProperty AllSheetCountProperty =
			DependencyProperty.Register("AllSheetCount"
				, typeof(int)
				, typeof(ContentsThick)
				, new FrameworkPropertyMetadata(
					1
					, FrameworkPropertyMetadataOptions.AffectsRender
					| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
					, new PropertyChangedCallback(AllSheetCountPropertyChangedCallback)));

		/// <summary>
		/// 全シート数を取得・設定します。
		/// </summary>
		public int AllSheetCount
		{
			get { return (int)GetValue(AllSheetCountProperty); }
			set { SetValue(AllSheetCountProperty, value); }
		}

		/// <summary>
		/// Nothing is recomputed here; AffectsRender triggers a redraw, and CulcThickmGeometry
		/// reads the new count at that point.
		/// </summary>
		private static void AllSheetCountPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{

		}

		/// <summary>
		/// 厚み部(背部)の高さ 依存関係プロパティー
		/// </summary>
		public static readonly DependencyProperty SpineLengthProperty =
			DependencyProperty.Register("SpineLength"
				, typeof(double)
				, typeof(ContentsThick)
				, new FrameworkPropertyMetadata(
					0d
					, FrameworkPropertyMetadataOptions.AffectsRender
					| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
					, new PropertyChangedCallback(SpineLengthPropertyChangedCallback)));

		/// <summary>
		/// 厚み部(背部)の高さを取得・設定します。
		/// </summary>
		public double SpineLength
		{
			get { return (double)GetValue(SpineLengthProperty); }
			set { SetValue(SpineLengthProperty, value); }
		}

		private static void SpineLengthPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{

		}

		/// <summary>
		/// ページ状態 依存関係プロパティー
		/// </summary>
		public static readonly DependencyProperty ContentsPageStatusProperty =
			DependencyProperty.Register("ContentsPageStatus"
				, typeof(PageStatus)
				, typeof(ContentsThick)
				, new FrameworkPropertyMetadata(
					PageStatus.None
					, FrameworkPropertyMetadataOptions.AffectsRender
					| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
					, new PropertyChangedCallback(ContentsPageStatusPropertyChangedCallback)));

		/// <summary>
		/// ページ状態を取得・設定します。
		/// </summary>
		public PageStatus ContentsPageStatus
		{
			get { return (PageStatus)GetValue(ContentsPageStatusProperty); }
			set { SetValue(ContentsPageStatusProperty, value); }
		}

		/// <summary>
		/// Hands the new value straight to SetEnable instead of reading ContentsPageStatus back, so
		/// the flag follows the value being set.
		/// </summary>
		private static void ContentsPageStatusPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (args.NewValue == args.OldValue)
			{
				return;
			}

			((ContentsThick)obj).SetEnable((PageStatus)args.NewValue);
		}

		/// <summary>
		/// 左側ページのコントローラか？ 依存関係プロパティー
		/// </summary>
		public static readonly DependencyProperty IsLeftContentsProperty =
			DependencyProperty.Register("IsLeftContents"
				, typeof(bool)
				, typeof(ContentsThick)
				, new FrameworkPropertyMetadata(
					true
					, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// 左側ページのコントローラか？ 。
		/// </summary>
		public bool IsLeftContents
		{
			get { return (bool)GetValue(IsLeftContentsProperty); }
			set { SetValue(IsLeftContentsProperty, value); }
		}

		#endregion


		/// <summary>
		/// One static pen shared by all instances: white at alpha 96 of 255, 0.3 wide, so the lines
		/// only lighten the gradient under them.
		/// </summary>
		private static Pen m_thickLinePen = new Pen(
			new SolidColorBrush(Color.FromArgb(96, 255, 255, 255)), 0.3);

		/// <summary>
		/// Only the length of the spine gradient, measured outward from the page edge; geometry
		/// wider than 20 is painted with the end color.
		/// </summary>
		private static double m_maxSideThick = 20;
		/// <summary>
		/// Only the length of the bottom gradient, measured down from the page's bottom edge.
		/// </summary>
		private static double m_maxBottomThick = 15;

		protected override void OnRender(DrawingContext dc)
		{
			// Called first, so the Border's own background and border sit beneath the thickness
			// shapes.
			base.OnRender(dc);

			// While disabled, only the plain Border is shown.
			if (m_isEnagle == false)
			{
				return;
			}

			//背部
			Geometry sideGeometry = null;
			// 下部
			Geometry bottomGeometry = null;
			// Recomputed on every render from the current RenderSize, so a resize reshapes the
			// thickness with no extra bookkeeping.
			CulcThickmGeometry(out sideGeometry, out bottomGeometry);

			// 図形を塗りつぶす
			dc.DrawGeometry(GetSideFillBrush(), null, sideGeometry);
			// The bottom is drawn after the spine, so it covers their shared edge.
			dc.DrawGeometry(GetBottomFillBrush(), null, bottomGeometry);


			/*バインディングスレッへの横線を引く*/
			List<LineInfo> sideLines;
			List<LineInfo> bottomLines;

			// The lines are drawn after both fills so that they lie on top of them.
			CulcThickLine(out sideLines, out bottomLines);
			foreach (LineInfo Line in sideLines)
			{
				dc.DrawLine(m_thickLinePen, Line.StartPoint, Line.EndPoint);
			}
			foreach (LineInfo Line in bottomLines)
			{
				dc.DrawLine(m_thickLinePen, Line.StartPoint, Line.EndPoint);
			}
		}

		/// <summary>
		/// Builds two closed quadrilaterals from six points. Example, left side: SpineLength 30,
		/// ThickPage 5, AllSheetCount 10 gives a ratio of 0.5, widthStretch 30/3*0.5 = 5 and
		/// heightStretch 30/4*0.5 = 3.75. The spine is (0,0), (-5,3.75), (-5,H+3.75), (0,H). The
		/// bottom is (0,H), (W,H), (W-5,H+3.75), (-5,H+3.75), a band 3.75 deep shifted 5 toward the
		/// spine. A count of 0 is treated as 1 so the ratio never divides by zero. The casts to
		/// double keep a fraction such as 5/10 from becoming 0.
		/// </summary>
		private void CulcThickmGeometry(out Geometry side, out Geometry bottom)
		{
			// 製本全体のページ数
			int allPage = 1;
			if (AllSheetCount != 0)
			{
				allPage = AllSheetCount;
			}

			// 横に広がる幅を求める。
			double widthStretch = SpineLength / 3d * ((double)ThickPage / (double)allPage);

			// 下が膨らむ量を求める
			double heightStretch = SpineLength / 4d * ((double)ThickPage / (double)allPage);

			// 背部の領域の高さ
			double sideHeight = RenderSize.Height + heightStretch;
			// Always equal to heightStretch: the outer top corner of the spine drops by the same
			// amount the bottom bulges.
			double headValue = sideHeight - RenderSize.Height;

			// points[2] and points[3] are shared by both figures, so the spine and the bottom meet
			// along one edge. The right-side set mirrors the left-side set about the page.
			Point[] points = new Point[6];
			if (IsLeftContents)
			{
				points[0] = new Point(0, 0);
				points[1] = new Point(-widthStretch, headValue);
				points[2] = new Point(-widthStretch, sideHeight);
				points[3] = new Point(0, RenderSize.Height);
				points[4] = new Point(RenderSize.Width, RenderSize.Height);
				points[5] = new Point(RenderSize.Width - widthStretch, sideHeight);
			}
			else
			{
				points[0] = new Point(RenderSize.Width, 0);
				points[1] = new Point(RenderSize.Width + widthStretch, headValue);
				points[2] = new Point(RenderSize.Width + widthStretch, sideHeight);
				points[3] = new Point(RenderSize.Width, RenderSize.Height);
				points[4] = new Point(0, RenderSize.Height);
				points[5] = new Point(widthStretch, sideHeight);
			}

			PathFigure sidefigure = new PathFigure();
			// IsClosed adds the segment back to StartPoint, so three LineSegments are enough for
			// four sides.
			sidefigure.IsClosed = true;
			sidefigure.IsFilled = true;
			sidefigure.StartPoint = points[0];
			sidefigure.Segments.Add(new LineSegment(points[1], true));
			sidefigure.Segments.Add(new LineSegment(points[2], true));
			sidefigure.Segments.Add(new LineSegment(points[3], true));

			// 図形を表すデータの集合
			PathGeometry sideGeometry = new PathGeometry();
			sideGeometry.FillRule = FillRule.EvenOdd;
			sideGeometry.Figures.Add(sidefigure);

			PathFigure bottomfigure = new PathFigure();
			bottomfigure.IsClosed = true;
			bottomfigure.IsFilled = true;
			bottomfigure.StartPoint = points[3];
			bottomfigure.Segments.Add(new LineSegment(points[4], true));
			bottomfigure.Segments.Add(new LineSegment(points[5], true));
			bottomfigure.Segments.Add(new LineSegment(points[2], true));

			PathGeometry bottomGeometry = new PathGeometry();
			bottomGeometry.FillRule = FillRule.EvenOdd;
			bottomGeometry.Figures.Add(bottomfigure);

			side = sideGeometry;
			bottom = bottomGeometry;
		}


		/// <summary>
		/// Repeats the stretch arithmetic of CulcThickmGeometry and adds one vertical spine line
		/// and one horizontal bottom line per whole unit of widthStretch. LineInterval is
		/// heightStretch/widthStretch, which always works out to 3/4, so the lines follow the
		/// slanted top of the spine. With widthStretch 5 the loop runs for i = 1..4; on the left,
		/// line i goes from (-i, 0.75i) down to (-i, H+0.75i) and across to (W-i, H+0.75i). When
		/// widthStretch is 0, LineInterval is 0/0, but the loop does not run.
		/// </summary>
		private void CulcThickLine(out List<LineInfo> sideLines, out List<LineInfo> bottomLines)
		{
			sideLines = new List<LineInfo>();
			bottomLines = new List<LineInfo>();

			// 製本全体のページ数
			double allPage = 1;
			if (AllSheetCount != 0)
			{
				allPage = AllSheetCount;
			}

			// 横に広がる幅を求める。
			double widthStretch = SpineLength / 3d * ((double)ThickPage / (double)allPage);

			// 下が膨らむ量を求める
			double heightStretch = SpineLength / 4d * ((double)ThickPage / (double)allPage);

			double headValue = 0;
			double x = 0;
			// 背部の領域の高さ
			double sideHeight = 0;

			double LineInterval = heightStretch / widthStretch;
			// Runs while i < widthStretch, so 5 gives 4 lines and 5.5 gives 5.
			for (double i = 1; i < widthStretch; i++)
			{
				sideHeight = RenderSize.Height + i * LineInterval;
				headValue = sideHeight - RenderSize.Height;

				if (IsLeftContents)
				{
					x = -i;
					sideLines.Add(new LineInfo(new Point(x, headValue), new Point(x, sideHeight)));
					bottomLines.Add(new LineInfo(new Point(x, sideHeight), new Point(x + RenderSize.Width, sideHeight)));
				}
				else
				{
					x = i + RenderSize.Width;
					sideLines.Add(new LineInfo(new Point(x, headValue), new Point(x, sideHeight)));
					bottomLines.Add(new LineInfo(new Point(x, sideHeight), new Point(x - RenderSize.Width, sideHeight)));
				}
			}
		}

		/// <summary>
		/// Absolute mapping measures the gradient in element coordinates from the page edge
		/// outward, light (228) to dark (139), whatever the spine's current width.
		/// </summary>
		private Brush GetSideFillBrush()
		{
			// 背部の表面シェーディング
			LinearGradientBrush fillBrush = new LinearGradientBrush();
			fillBrush.MappingMode = BrushMappingMode.Absolute;
			fillBrush.StartPoint = IsLeftContents ? new Point(0, 0) : new Point(RenderSize.Width, 0);
			fillBrush.EndPoint = IsLeftContents ? new Point(-m_maxSideThick, 0) : new Point(RenderSize.Width + m_maxSideThick, 0);
			fillBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 228, 228, 228), 0));
			fillBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 139, 139, 139), 1));

			return fillBrush;
		}

		/// <summary>
		/// Runs vertically from the page's bottom edge down m_maxBottomThick units, from 178 to 100
		/// gray.
		/// </summary>
		private Brush GetBottomFillBrush()
		{
			// 背部の表面シェーディング
			LinearGradientBrush fillBrush = new LinearGradientBrush();
			fillBrush.MappingMode = BrushMappingMode.Absolute;
			fillBrush.StartPoint = new Point(0, RenderSize.Height);
			fillBrush.EndPoint = new Point(0, RenderSize.Height + m_maxBottomThick);
			fillBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 178, 178, 178), 0));
			fillBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 100, 100, 100), 1));

			return fillBrush;
		}

		/// <summary>
		/// Holds the two endpoints of one thickness line, passed from CulcThickLine to OnRender.
		/// </summary>
		private class LineInfo
		{
			public Point StartPoint { get; set; }
			public Point EndPoint { get; set; }

			public LineInfo(Point start, Point end)
			{
				StartPoint = start;
				EndPoint = end;
			}
		}

		/// <summary>
		/// Hides the thickness only when the status is something other than None and ThickPage is 1
		/// or less. With None it is always enabled; ThickPage 0 then gives a ratio of 0, and the
		/// shapes have no area.
		/// </summary>
		private void SetEnable(PageStatus status)
		{
			if (status != PageStatus.None && ThickPage <= 1)
			{
				m_isEnagle = false;
			}
			else
			{
				m_isEnagle = true;
			}
		}
	}
}
