// Stand-in for Panuon.UI.Silver's PendingBox and its Core types (package not served here):
// a small chromeless window with a spinner and a message, open until the handler closes it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace Panuon.UI.Silver
{
    public static class PendingBox
    {
        public static Core.IPendingHandler Show(string message, string title, bool canCancel)
        {
            return Show(message, title, canCancel, null, null);
        }

        public static Core.IPendingHandler Show(string message, string title, bool canCancel, Window owner)
        {
            return Show(message, title, canCancel, owner, null);
        }

        /// <summary>
        /// In this stub, canCancel is accepted but ignored: no cancel button is drawn, and the box
        /// stays open until the returned handler closes it. Panuon.UI.Silver's pending box, by
        /// contrast, offers the user a cancel button when canCancel is true.
        /// </summary>
        public static Core.IPendingHandler Show(string message, string title, bool canCancel, Window owner, Core.PendingBoxConfigurations configurations)
        {
            Dispatcher dispatcher = owner != null ? owner.Dispatcher
                : Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            if (!dispatcher.CheckAccess())
                return dispatcher.Invoke(() => Show(message, title, canCancel, owner, configurations));

            configurations = configurations ?? new Core.PendingBoxConfigurations();
            var text = new TextBlock { Text = message, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(10, 0, 0, 0) };
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(new Loading { IsRunning = true });
            row.Children.Add(text);

            var panel = new StackPanel();
            if (!string.IsNullOrEmpty(title))
                panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            panel.Children.Add(row);

            var window = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowInTaskbar = false,
                Topmost = configurations.Topmost,
                Content = new Border
                {
                    Background = Brushes.White,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(20, 14, 20, 14),
                    MinWidth = 200,
                    Child = panel
                }
            };
            // Owner can only be a window that has been shown (has a handle).
            if (owner != null && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            window.Show();
            return new PendingHandler(window, text);
        }

        private class PendingHandler : Core.IPendingHandler
        {
            private readonly Window window;
            private readonly TextBlock text;
            private bool closed;

            public PendingHandler(Window window, TextBlock text)
            {
                this.window = window;
                this.text = text;
                window.Closed += (s, e) => closed = true;
            }

            public void Close()
            {
                window.Dispatcher.Invoke(() =>
                {
                    if (!closed)
                        window.Close();
                });
            }

            public void UpdateMessage(string message)
            {
                window.Dispatcher.Invoke(() => text.Text = message);
            }
        }
    }
}

namespace Panuon.UI.Silver.Core
{
    public class PendingBoxConfigurations
    {
        public bool Topmost { get; set; } = true;
    }

    public interface IPendingHandler
    {
        void Close();
        void UpdateMessage(string message);
    }
}
