/*
 * Draws a ring of fading dots and spins it once per second about its centre, as a placeholder
 * while a page image is still being rendered.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// ページの描画待ちの間に表示する、回転する点の輪
    /// </summary>
    public class LoadingWait : FrameworkElement
    {
        private const int DotCount = 8;

        private readonly RotateTransform m_rotate = new RotateTransform();

        public LoadingWait()
        {
            // Clicks pass through to whatever lies beneath the indicator.
            IsHitTestVisible = false;
            // Rotation is about the element's centre, the same point OnRender draws the ring
            // around.
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = m_rotate;
            // The animation runs only while the indicator is in the visual tree.
            Loaded += (sender, e) =>
            {
                DoubleAnimation spin = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)));
                spin.RepeatBehavior = RepeatBehavior.Forever;
                m_rotate.BeginAnimation(RotateTransform.AngleProperty, spin);
            };
            // Clearing the animation on unload stops the endless spin, and Loaded starts a fresh
            // one if the element returns to the tree.
            Unloaded += (sender, e) => m_rotate.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            double size = Math.Min(RenderSize.Width, RenderSize.Height);
            Point center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            double dotRadius = size / 10;
            // The ring is inset by one dot radius so the dots stay inside the smaller side: for a
            // size of 100, the dots have radius 10 on a ring of radius 40.
            double ringRadius = size / 2 - dotRadius;
            // Each dot is fainter than the one before it, so the turning ring shows a tail.
            for (int i = 0; i < DotCount; i++)
            {
                double angle = 2 * Math.PI * i / DotCount;
                // Integer division gives alphas of 255, 224, 192, 160, 128, 96, 64 and 32 across
                // the eight dots.
                Brush brush = new SolidColorBrush(Color.FromArgb((byte)(255 - i * 255 / DotCount), 0x60, 0x60, 0x60));
                drawingContext.DrawEllipse(brush, null,
                    new Point(center.X + ringRadius * Math.Cos(angle), center.Y + ringRadius * Math.Sin(angle)),
                    dotRadius, dotRadius);
            }
        }
    }
}
