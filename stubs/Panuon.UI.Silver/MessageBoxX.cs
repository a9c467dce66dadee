// Stand-in for Panuon.UI.Silver's MessageBoxX and its configuration types (package not served here):
// hands on to WPF's own MessageBox; button captions, style and brush are accepted but not drawn.
using System.Windows;
using System.Windows.Media;

namespace Panuon.UI.Silver
{
    public enum MessageBoxStyle
    {
        VS,
        VS2012
    }

    public enum MessageBoxIcon
    {
        Info,
        Warning,
        Error
    }

    public static class MessageBoxX
    {
        /// <summary>
        /// Only MessageBoxIcon is read from configurations in this stub, and ReverseButtonSequence
        /// and MaxContentHeight are ignored as well, so WPF's MessageBox decides the button order
        /// and the height of the box, unlike Panuon.UI.Silver, which lays out its own dialog with
        /// these settings.
        /// </summary>
        public static MessageBoxResult Show(string message, string title, Window owner, MessageBoxButton button, Core.MessageBoxXConfigurations configurations)
        {
            MessageBoxImage image = MessageBoxImage.None;
            if (configurations != null)
            {
                switch (configurations.MessageBoxIcon)
                {
                    case MessageBoxIcon.Info: image = MessageBoxImage.Information; break;
                    case MessageBoxIcon.Warning: image = MessageBoxImage.Warning; break;
                    case MessageBoxIcon.Error: image = MessageBoxImage.Error; break;
                }
            }
            if (owner != null)
                return MessageBox.Show(owner, message, title, button, image);
            return MessageBox.Show(message, title, button, image);
        }
    }
}

namespace Panuon.UI.Silver.Core
{
    public class MessageBoxXConfigurations
    {
        public string OKButton { get; set; }
        public string CancelButton { get; set; }
        public MessageBoxStyle MessageBoxStyle { get; set; }
        public MessageBoxIcon MessageBoxIcon { get; set; }
        public Brush ButtonBrush { get; set; }
        public bool ReverseButtonSequence { get; set; }
        public double MaxContentHeight { get; set; }
    }
}
