/*
 * Shows the notification list as a plugin window. It is exported as IPluginWindow for the host and
 * under its own type for the plugin's import. Once composition sets its import, the plugin becomes
 * the DataContext, so bindings read Notifications directly.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GisCore;
using System.Windows.Media.Imaging;

namespace NotificationPlugin.Windows
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    [Export(typeof(IPluginWindow))]
    [Export]
    public partial class NotificationWindow :  UserControl, IPluginWindow, IPartImportsSatisfiedNotification
    {
        [Import]
        private NotificationPlugin _notificationPlugin;

        public NotificationWindow()
        {
            InitializeComponent();
        }

        public bool IsMap { get { return false; } }
        public string Title { get { return "Notifikace"; } }
        public string Description { get { return string.Empty; } }


        public BitmapSource Icon { get { return null; } }

        /// <summary>
        /// Resolves to "NotificationWindow", the type name.
        /// </summary>
        public string Id
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Runs after _notificationPlugin is set, which is the earliest point the DataContext can
        /// point at it.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _notificationPlugin;
        }

    }
}
