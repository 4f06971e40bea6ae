// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): plain WPF controls with
// the members NotificationPlugin uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shown in a window titled by Header; it can be shown again after Close.
    /// </summary>
    public class RadWindow : HeaderedContentControl
    {
        private Window _window;

        public void Show()
        {
            if (_window != null)
            {
                _window.Activate();
                return;
            }
            _window = new Window { Title = Header as string, Content = this, Width = 400, Height = 300 };
            _window.Closed += (sender, e) =>
            {
                _window.Content = null;
                _window = null;
            };
            _window.Show();
        }

        public void Close()
        {
            if (_window != null)
                _window.Close();
        }
    }

    public class RadRibbonGroup : HeaderedItemsControl
    {
        public ImageSource Icon { get; set; }
    }

    public class RadRibbonButton : Button
    {
        private string _text;
        private ImageSource _largeImage;

        public string Text
        {
            get { return _text; }
            set { _text = value; ShowContent(); }
        }

        public ImageSource LargeImage
        {
            get { return _largeImage; }
            set { _largeImage = value; ShowContent(); }
        }

        /// <summary>
        /// Size is kept but never read in this stub, so every button draws a 32 by 32 image over
        /// its text; in Telerik it picks the button's large, medium or small layout.
        /// </summary>
        public ButtonSize Size { get; set; }

        private void ShowContent()
        {
            Content = new StackPanel { Children = { new Image { Source = _largeImage, Width = 32, Height = 32 }, new TextBlock { Text = _text } } };
        }
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Large
    }
}
