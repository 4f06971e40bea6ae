/*
 * Provides the RIS message entry window. After composition it binds to the plugin, so its bindings
 * reach TextMessage and SendMessageCmd, and the plugin shows and closes it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace NotificationPlugin.Windows
{
    /// <summary>
    /// Interaction logic for RisMessengerWindow.xaml
    /// </summary>
    [Export]
    public partial class RisMessengerWindow : RadWindow, IPartImportsSatisfiedNotification
    {
        [Import]
        private NotificationPlugin _notificationPlugin;

        public RisMessengerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext is assigned here, not in the constructor, because the import isn't set
        /// until composition completes.
        /// </summary>
        public void OnImportsSatisfied()
        {
            this.DataContext = _notificationPlugin;
        }
    }
}
