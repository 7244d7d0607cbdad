/*
 * Renders one preview page: a blank-page brush fill, the page's image once it is available, border
 * lines on outer edges, and a centered loading animation while the image is pending. ViewPage
 * holds a ViewPageInfo, and its callback moves the PropertyChanged subscription from the old page
 * to the new one, then applies rotation and image state. When ImagePath changes, a bitmap is
 * loaded on the thread pool and handed back through the Dispatcher to ImageSetDispatch, which
 * stores it on that page and refreshes only if the page is still shown. The animation is the only
 * visual child; it is kept in m_visual, which VisualChildrenCount, GetVisualChild and
 * ArrangeOverride read.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Galsavo.Preview.ContentsView;
using Galsavo.Preview.Threading;
using System.Threading;

namespace Galsavo.Preview.Imaging
{
	public class AsyncImage : FrameworkElement
	{
		// ページ情報 依存プロパティ
		public static readonly DependencyProperty ViewPageProperty =
			DependencyProperty.Register("ViewPage"
				, typeof(ViewPageInfo)
				, typeof(AsyncImage)
				, new FrameworkPropertyMetadata(
					null
					,FrameworkPropertyMetadataOptions.AffectsRender
					| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
					, new PropertyChangedCallback(ViewPagePropertyChangedCallback)));

		// ページ情報
		public ViewPageInfo ViewPage
		{
			get { return (ViewPageInfo)GetValue(ViewPageProperty); }
			set { SetValue(ViewPageProperty, value); }
		}

		private static void ViewPagePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			// Assigning the same page again keeps the existing subscription and state.
			if (args.OldValue == args.NewValue)
			{
				return;
			}

			AsyncImage image = (AsyncImage)obj;

			// PropertyChanged イベントの登録 解除
			if (args.OldValue != null)
			{
				((ViewPageInfo)args.OldValue).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(image.AsyncImage_PropertyChanged);
			}
			// The subscription has to come before SetImage, because SetImage may assign
			// ImageSource, and the resulting IsActive notification is what updates the animation.
			if (args.NewValue != null)
			{
				((ViewPageInfo)args.NewValue).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(image.AsyncImage_PropertyChanged);

				image.SetImageRotation();
				image.SetImage();
			}
			else
			{
				// With no page, the animation is removed and OnRender draws only the blank fill
				// and borders.
				image.SetWaitAnimation(false);
			}
		}

		/// <summary>
		/// 枠の太さ 依存プロパティ
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty =
			DependencyProperty.Register("StrokeThickness"
				, typeof(Thickness)
				, typeof(AsyncImage)
				, new FrameworkPropertyMetadata(
					new Thickness(0)
					, FrameworkPropertyMetadataOptions.AffectsRender
					| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
					, new PropertyChangedCallback(StrokeThicknessPropertyChangedCallback)));

		/// <summary>
		/// 枠の太さ
		/// </summary>
		public Thickness StrokeThickness
		{
			get { return (Thickness)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Nothing extra is done; AffectsRender alone redraws with the new widths.
		/// </summary>
		private static void StrokeThicknessPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
		}

		/// <summary>
		/// ページオブジェクトインデックス 添付プロパティ
		/// </summary>
		public static readonly DependencyProperty PageObjectIndexProperty =
			DependencyProperty.RegisterAttached("PageObjectIndex"
				, typeof(int)
				, typeof(AsyncImage)
				, new FrameworkPropertyMetadata(
					0
					, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// ページオブジェクトのインデックスを指定した値に設定します。
		/// </summary>
		/// <param name="element">対象の要素</param>
		public static void SetPageObjectIndex(UIElement element, int value)
		{
			element.SetValue(PageObjectIndexProperty, value);
		}

		/// <summary>
		/// ページオブジェクトのインデックスを取得します。
		/// </summary>
		/// <param name="element">対象の要素</param>
		public static int GetPageObjectIndex(UIElement element)
		{
			return (int)element.GetValue(PageObjectIndexProperty);
		}

		/// <summary>
		/// 左側ページから始まる？ 添付プロパティ
		/// </summary>
		public static readonly DependencyProperty IsLeftContentsProperty =
			DependencyProperty.RegisterAttached("IsLeftContents"
				, typeof(bool)
				, typeof(AsyncImage)
				, new FrameworkPropertyMetadata(
					true
					, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// 左側ページから始まるかどうかを指定した値に設定します。
		/// </summary>
		/// <param name="element">対象の要素</param>
		public static void SetIsLeftContents(UIElement element, bool value)
		{
			element.SetValue(IsLeftContentsProperty, value);
		}

		/// <summary>
		/// 左側ページから始まるかどうかを取得します。
		/// </summary>
		/// <param name="element">対象の要素</param>
		public static bool GetIsLeftContents(UIElement element)
		{
			return (bool)element.GetValue(IsLeftContentsProperty);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AsyncImage()
		{
			// Making this element the collection's owner makes it the visual parent of the
			// animation added later.
			m_visual = new VisualCollection(this);
		}

		#region フィールド
		/// <summary>
		/// m_strokePen and m_blankBrush are looked up from resources on the first render that has a
		/// size; m_strokePen's brush is then reused for each border line.
		/// </summary>
		private Pen m_strokePen;
		private Brush m_blankBrush;

		private VisualCollection m_visual;

		// 待機アニメーションコントロール
		private LoadingWait m_waitAnime;

		#endregion

		#region イベントハンドラ
		/// <summary>
		/// Reacts to only two names. IsActive shows the animation while the page is inactive. A
		/// non-null ImagePath starts a background load, and a null one shows the animation.
		/// ImageSource changes arrive here as well, because that setter also raises IsActive.
		/// </summary>
		private void AsyncImage_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// イメージのセットスレッド
			WaitCallback ImageSetThread = null;

			// IsActive プロパティの変更
			if (e.PropertyName.Equals("IsActive"))
			{
				ViewPageInfo pageInfo = (ViewPageInfo)sender;

				SetWaitAnimation(!pageInfo.IsActive);
				InvalidateVisual();
				return;
			}

			// ImagePath プロパティの変更
			if (e.PropertyName.Equals("ImagePath"))
			{
				ViewPageInfo pageInfo = (ViewPageInfo)sender;
				string path = pageInfo.ImagePath;

				if (path != null)
				{
					if (ImageSetThread == null)
					{
						// スレッドイメージのセットをスレッドで処理
						// The image goes to the page whose path changed.
						ImageSetThread = new WaitCallback(par =>
						{
							// CreateImage runs on the pool thread; only storing the result and
							// redrawing are marshalled to the UI thread. pageInfo is captured, so
							// the result goes back to the page that asked for it.
							Dispatcher.BeginInvoke(new Action<ViewPageInfo, object>(ImageSetDispatch)
								, pageInfo, BitmapInfoHelper.CreateImage((string)par, false));
						});
					}

					// The path is passed as the work item's state, so the load uses the path read
					// when the change was raised.
					ThreadPool.QueueUserWorkItem(ImageSetThread, path);
				}
				else
				{
					SetWaitAnimation(true);
					InvalidateVisual();
				}
			}
		}

		/// <summary>
		/// デリゲートでUIスレッドで処理
		/// </summary>
		/// <param name="pageInfo">画像を読み込んだページ</param>
		/// <param name="image"></param>
		private void ImageSetDispatch(ViewPageInfo pageInfo, object image)
		{
			// The as-cast yields null for anything other than an ImageSource. This setter raises
			// IsActive, which, while this element is still subscribed to the page, runs
			// AsyncImage_PropertyChanged again.
			pageInfo.ImageSource = image as ImageSource;

			// A page no longer shown here keeps its image, and this element is left alone.
			if (ViewPage != pageInfo)
			{
				return;
			}

			SetWaitAnimation(false);
			InvalidateVisual();
		}

		#endregion


		/// <summary>
		/// 画像を回転させます。
		/// </summary>
		private void SetImageRotation()
		{
			// Rotates about the center of the current RenderSize; an angle of 0 removes any
			// previous transform.
			if (ViewPage == null)
			{
				return;
			}

			if (ViewPage.ImageAngle != 0 && RenderSize.IsEmpty == false)
			{
				// 回転変形
				LayoutTransform = new RotateTransform(ViewPage.ImageAngle
					, RenderSize.Width / 2.0d, RenderSize.Height / 2.0d);
			}
			else
			{
				LayoutTransform = null;
			}
		}

		/// <summary>
		/// 画像の設定をします。
		/// </summary>
		private void SetImage()
		{
			// Called only after ViewPage has been checked for null. In the active-without-image
			// branch the bitmap loads synchronously on the UI thread, and the animation is then
			// updated through the IsActive notification raised by the ImageSource setter.
			if (ViewPage.IsBlankPage)
			{
				SetWaitAnimation(false);
			}
			else if (ViewPage.IsActive && ViewPage.ImageSource != null)
			{
				// Mapped上の画像がすでにロードされている。
				SetWaitAnimation(false);
			}
			else if(ViewPage.IsActive)
			{
				// キャッシュしているファイルから画像を取得。
				ViewPage.ImageSource = BitmapInfoHelper.CreateImage(ViewPage.ImagePath, false);

				InvalidateVisual();
			}
			else
			{
				SetWaitAnimation(true);
			}
		}

		/// <summary>
		/// 待機中アニメーションのセット
		/// </summary>
		/// <param name="start">アニメーションを開始するかどうかの指定</param>
		private void SetWaitAnimation(bool start)
		{
			// The animation is created once at 50×50 and reused. It is added only into an empty
			// collection, so it never appears twice. InvalidateArrange makes ArrangeOverride
			// center it; passing false removes every child.
			if (start)
			{
				if (m_waitAnime == null)
				{
					m_waitAnime = new LoadingWait();
					m_waitAnime.Width = 50;
					m_waitAnime.Height = 50;
				}

				if (m_visual.Count == 0)
				{
					m_visual.Add(m_waitAnime);

					InvalidateArrange();
				}
			}
			else
			{
				m_visual.Clear();
			}
		}

		// VisualCollection クラスに格納されている子要素の数が
		// 取得されるたびに呼び出されます。
		protected override int VisualChildrenCount
		{
			get { return m_visual.Count; }
		}

		// 指定したインデックスに格納されている
		// 子要素を返します。
		protected override Visual GetVisualChild(int index)
		{
			return m_visual[index];
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			double width = availableSize.Width;
			double height = availableSize.Height;

			// Claims all the space offered. An infinite size asks for nothing on that axis.
			return new Size(Double.IsInfinity(width) ? 0 : width
				, Double.IsInfinity(height) ? 0 : height);
		}

		// 位置を決める
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Centers the single child. Example: finalSize 200×300 with a 50×50 animation gives
			// Rect(75, 125, 50, 50).
			if (m_visual.Count > 0)
			{
				// 待機アニメーションを中央に
				LoadingWait wait = (LoadingWait)m_visual[0];
				wait.Arrange(new Rect((finalSize.Width - wait.Width) / 2.0d
					, (finalSize.Height - wait.Height) / 2.0d, wait.Width, wait.Height));
			}

			return finalSize;
		}

		// このコントローラを描画する
		protected override void OnRender(DrawingContext drawingContext)
		{
			// A size of Size.Empty means there is nothing to draw, and the lazy resource lookups
			// are skipped too.
			if (RenderSize.IsEmpty)
			{
				return;
			}

			if (m_blankBrush == null)
			{
				m_blankBrush = (Brush)TryFindResource("blankPageBrush");
			}
			if (m_strokePen == null)
			{
				m_strokePen = new Pen((Brush)TryFindResource("pageBorderBrush"), 1);
			}


			// Used when there is no templated parent: index 0 starting on the left, so only the
			// left side border is drawn.
			int pageObjIndex = 0;
			bool isLeftContents = true;

			// PageObjectIndex and IsLeftContents are attached to the templated parent, so they are
			// read from it and not from this element.
			UIElement tp = (UIElement)TemplatedParent;
			if (tp != null)
			{
				pageObjIndex = GetPageObjectIndex(tp);
				isLeftContents = GetIsLeftContents(tp);
			}

			Rect rect = new Rect(RenderSize);

			// 白紙
			drawingContext.DrawRectangle(m_blankBrush, null, rect);

			// ページ
			if (ViewPage != null && ViewPage.IsActive && !ViewPage.IsBlankPage)
			{
				// Drawn over the blank fill only for an active page that is not blank, so an
				// inactive page shows the blank brush and the animation.
				drawingContext.DrawImage(ViewPage.ImageSource, rect);
			}

			// Runs after the page is painted, so the border lines drawn next lie on top of the
			// image.
			base.OnRender(drawingContext);

			// 枠線
			m_strokePen = new Pen(m_strokePen.Brush, StrokeThickness.Left);
			// Side borders are drawn only on outer edges. When starting on the left, index 0 and 2
			// get a left border and index 1 gets a right border; when starting on the right, this
			// is mirrored. Top and bottom are always drawn. Each line gets a new pen of its own
			// thickness, since the drawing keeps the pen it was given.
			if (StrokeThickness.Left != 0
				&& ((isLeftContents && (pageObjIndex == 0 || pageObjIndex == 2))
				|| (!isLeftContents && pageObjIndex == 1)))
			{
				drawingContext.DrawLine(m_strokePen, rect.TopLeft, rect.BottomLeft);
			}
			m_strokePen = new Pen(m_strokePen.Brush, StrokeThickness.Right);
			if (StrokeThickness.Right != 0
				&& ((!isLeftContents && (pageObjIndex == 0 || pageObjIndex == 2))
				|| (isLeftContents && pageObjIndex == 1)))
			{
				drawingContext.DrawLine(m_strokePen, rect.TopRight, rect.BottomRight);
			}

			m_strokePen = new Pen(m_strokePen.Brush, StrokeThickness.Top);
			drawingContext.DrawLine(m_strokePen, rect.TopLeft, rect.TopRight);
			m_strokePen = new Pen(m_strokePen.Brush, StrokeThickness.Bottom);
			drawingContext.DrawLine(m_strokePen, rect.BottomLeft, rect.BottomRight);
		}
	}
}
