// Stand-in for Panuon.UI.Silver's WindowX (package not served here): a Window that can lay a mask over its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Panuon.UI.Silver
{
    public class WindowX : Window
    {
        public static readonly DependencyProperty IsMaskVisibleProperty =
            DependencyProperty.Register(nameof(IsMaskVisible), typeof(bool), typeof(WindowX), new PropertyMetadata(false));

        /// <summary>When true a translucent mask covers the content and takes its mouse input.</summary>
        public bool IsMaskVisible
        {
            get { return (bool)GetValue(IsMaskVisibleProperty); }
            set { SetValue(IsMaskVisibleProperty, value); }
        }

        /// <summary>
        /// The template keeps the system title bar and frame and only adds the mask, unlike
        /// Panuon.UI.Silver's WindowX, which draws its own caption area.
        /// </summary>
        public WindowX()
        {
            Template = BuildTemplate();
        }

        // Window's usual chrome (Border > AdornerDecorator > ContentPresenter) with a mask Border on top.
        private static ControlTemplate BuildTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));

            var grid = new FrameworkElementFactory(typeof(Grid));
            var decorator = new FrameworkElementFactory(typeof(AdornerDecorator));
            decorator.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            grid.AppendChild(decorator);

            var maskBrush = new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x00, 0x00));
            maskBrush.Freeze();
            var mask = new FrameworkElementFactory(typeof(Border));
            mask.SetValue(Border.BackgroundProperty, maskBrush);
            mask.SetBinding(VisibilityProperty, new Binding(nameof(IsMaskVisible))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            grid.AppendChild(mask);

            border.AppendChild(grid);
            return new ControlTemplate(typeof(WindowX)) { VisualTree = border };
        }
    }
}
