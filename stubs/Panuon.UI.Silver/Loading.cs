// Stand-in for Panuon.UI.Silver's Loading control (package not served here): a spinning arc while IsRunning.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Panuon.UI.Silver
{
    public class Loading : Control
    {
        public static readonly DependencyProperty IsRunningProperty =
            DependencyProperty.Register(nameof(IsRunning), typeof(bool), typeof(Loading),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsRunningChanged));

        public bool IsRunning
        {
            get { return (bool)GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        private readonly RotateTransform rotation = new RotateTransform();

        public Loading()
        {
            RenderTransform = rotation;
            RenderTransformOrigin = new Point(0.5, 0.5);
        }

        private static void OnIsRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var loading = (Loading)d;
            if ((bool)e.NewValue)
            {
                var spin = new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever };
                loading.rotation.BeginAnimation(RotateTransform.AngleProperty, spin);
            }
            else
            {
                loading.rotation.BeginAnimation(RotateTransform.AngleProperty, null);
            }
        }

        // 20 x 20 unless the layout gives a size.
        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(Math.Min(20, constraint.Width), Math.Min(20, constraint.Height));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return arrangeBounds;
        }

        // Three quarters of a circle in the Foreground brush.
        protected override void OnRender(DrawingContext dc)
        {
            if (!IsRunning)
                return;
            double thickness = 2;
            double radius = Math.Min(ActualWidth, ActualHeight) / 2 - thickness;
            if (radius <= 0)
                return;
            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(new Point(center.X + radius, center.Y), false, false);
                ctx.ArcTo(new Point(center.X, center.Y - radius), new Size(radius, radius), 0, true, SweepDirection.Clockwise, true, false);
            }
            geometry.Freeze();
            dc.DrawGeometry(null, new Pen(Foreground ?? Brushes.Gray, thickness), geometry);
        }
    }
}
