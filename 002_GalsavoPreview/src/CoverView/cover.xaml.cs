/*
 * Sizes the three columns of the template's shadowGrid as star widths: the two outer columns split
 * CoverWidth equally and the middle one takes SpineLength. OnApplyTemplate stores the columns.
 * Changes to either property, the Loaded event and template application all rerun SetGridWidth,
 * which does nothing until the columns have been found.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galsavo.Preview.CoverView
{
    /// <summary>
    /// Cover.xaml の相互作用ロジック
    /// </summary>
    public partial class Cover : UserControl
    {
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
        /// Two-way by default. Every change reruns SetGridWidth through the callback, which returns
        /// early if the template has not been applied yet.
        /// </summary>
        public static readonly DependencyProperty SpineLengthProperty =
            DependencyProperty.Register("SpineLength", typeof(double), typeof(Cover),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(SpineLengthPropertyChangedCallback)));

        private static void SpineLengthPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((Cover)obj).SetGridWidth();
        }

        public double CoverWidth
        {
            get
            {
                return (double)GetValue(CoverWidthProperty);
            }
            set
            {
                SetValue(CoverWidthProperty, value);
            }
        }
        /// <summary>
        /// Wired the same way as SpineLengthProperty: the default is 0, and a change recomputes the
        /// column widths.
        /// </summary>
        public static readonly DependencyProperty CoverWidthProperty =
            DependencyProperty.Register("CoverWidth", typeof(double), typeof(Cover),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(CoverWidthPropertyChangedCallback)));

        private static void CoverWidthPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((Cover)obj).SetGridWidth();
        }


        public Cover()
        {
            this.Loaded += new RoutedEventHandler(Cover_Loaded);

            // この呼び出しは、デザイナで必要です。
            InitializeComponent();
        }

        /// <summary>
        /// Recomputes the widths once the control is loaded, using whatever property values are set
        /// by then.
        /// </summary>
        private void Cover_Loaded(object sender, RoutedEventArgs e)
        {

            SetGridWidth();
        }

        /// <summary>
        /// Column collection of shadowGrid, set by OnApplyTemplate. It is null until then, and
        /// SetGridWidth treats that as nothing to do.
        /// </summary>
        private ColumnDefinitionCollection m_colomns;
        /// <summary>
        /// Star widths are proportional, so dividing by the total only normalizes them. CoverWidth
        /// 400 and SpineLength 20 give a total of 420 and widths of 200/420, 20/420 and 200/420, a
        /// 10:1:10 split. Indexes 0 to 2 require the grid to have at least three columns.
        /// </summary>
        public void SetGridWidth()
        {

            if (m_colomns == null)
            {
                return;

            }

            var colomn1 = m_colomns[0];
            var colomn2 = m_colomns[1];
            var colomn3 = m_colomns[2];

            // A total of zero or less, as with both defaults at 0, leaves the columns as they are
            // and avoids dividing by zero.
            var gWidth = this.CoverWidth + this.SpineLength;

            if (colomn1 != null && gWidth > 0)
            {
                colomn1.Width = new GridLength(this.CoverWidth / 2 / gWidth, GridUnitType.Star);
            }

            if (colomn2 != null && gWidth > 0)
            {
                colomn2.Width = new GridLength(this.SpineLength / gWidth, GridUnitType.Star);
            }

            if (colomn3 != null && gWidth > 0)
            {
                colomn3.Width = new GridLength(this.CoverWidth / 2 / gWidth, GridUnitType.Star);
            }


        }

        public override void OnApplyTemplate()
        {

            // The columns are taken from the applied template by name, so the template must
            // contain a Grid named shadowGrid for any sizing to happen.
            var grid = this.Template.FindName("shadowGrid", this) as Grid;
            if (grid == null)
            {
                return;
            }
            this.m_colomns = grid.ColumnDefinitions;
            this.SetGridWidth();


            base.OnApplyTemplate();
        }

    }

}
