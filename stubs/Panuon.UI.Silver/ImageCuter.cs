// Stand-in for Panuon.UI.Silver's ImageCuter (package not served here): shows an image, lets the user
// drag a rectangle over it, and returns that part of the image.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Panuon.UI.Silver
{
    public class ImageCuter : UserControl
    {
        private readonly Image image = new Image { Stretch = Stretch.Uniform };
        private readonly Grid surface = new Grid { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Background = Brushes.Transparent };
        private readonly Rectangle selection = new Rectangle
        {
            Stroke = Brushes.Red,
            StrokeThickness = 1,
            Fill = new SolidColorBrush(Color.FromArgb(0x33, 0xFF, 0x00, 0x00)),
            Visibility = Visibility.Collapsed
        };
        private BitmapImage imageSource;
        private Point start;
        private bool dragging;
        // The cut as fractions (0..1) of the shown image, so it survives a resize.
        private Rect cut = Rect.Empty;

        public ImageCuter()
        {
            var canvas = new Canvas();
            canvas.Children.Add(selection);
            surface.Children.Add(image);
            surface.Children.Add(canvas);
            Content = surface;

            surface.MouseLeftButtonDown += Surface_MouseLeftButtonDown;
            surface.MouseMove += Surface_MouseMove;
            surface.MouseLeftButtonUp += Surface_MouseLeftButtonUp;
            image.SizeChanged += (s, e) => PlaceSelection();
        }

        /// <summary>The image to cut; setting it clears the drawn rectangle.</summary>
        public BitmapImage ImageSource
        {
            get { return imageSource; }
            set
            {
                imageSource = value;
                image.Source = value;
                cut = Rect.Empty;
                PlaceSelection();
            }
        }

        /// <summary>The drawn part of the image in its own pixels, or the whole image when nothing is drawn.</summary>
        public BitmapSource GetCutImage()
        {
            if (imageSource == null || cut.IsEmpty)
                return imageSource;
            int width = imageSource.PixelWidth;
            int height = imageSource.PixelHeight;
            int x = Math.Min((int)Math.Round(cut.X * width), width - 1);
            int y = Math.Min((int)Math.Round(cut.Y * height), height - 1);
            int w = Math.Min(Math.Max((int)Math.Round(cut.Width * width), 1), width - x);
            int h = Math.Min(Math.Max((int)Math.Round(cut.Height * height), 1), height - y);
            return new CroppedBitmap(imageSource, new Int32Rect(x, y, w, h));
        }

        private void Surface_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (imageSource == null || image.ActualWidth <= 0 || image.ActualHeight <= 0)
                return;
            start = ToFraction(e.GetPosition(image));
            dragging = true;
            surface.CaptureMouse();
            cut = Rect.Empty;
            PlaceSelection();
        }

        private void Surface_MouseMove(object sender, MouseEventArgs e)
        {
            if (!dragging)
                return;
            var rect = new Rect(start, ToFraction(e.GetPosition(image)));
            cut = rect.Width > 0 && rect.Height > 0 ? rect : Rect.Empty;
            PlaceSelection();
        }

        private void Surface_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragging = false;
            surface.ReleaseMouseCapture();
        }

        private Point ToFraction(Point p)
        {
            return new Point(Math.Max(0, Math.Min(1, p.X / image.ActualWidth)), Math.Max(0, Math.Min(1, p.Y / image.ActualHeight)));
        }

        private void PlaceSelection()
        {
            if (cut.IsEmpty)
            {
                selection.Visibility = Visibility.Collapsed;
                return;
            }
            Canvas.SetLeft(selection, cut.X * image.ActualWidth);
            Canvas.SetTop(selection, cut.Y * image.ActualHeight);
            selection.Width = cut.Width * image.ActualWidth;
            selection.Height = cut.Height * image.ActualHeight;
            selection.Visibility = Visibility.Visible;
        }
    }
}
