/*
 * Registers a large ribbon button with a send icon inside the RIS ribbon group. Its Command is
 * attached later by the plugin's InitializedRisControls.
 */
using GisCore;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace NotificationPlugin.MenuItems
{
    public class SendRisRibbonButton : MenuControl
    {
        protected override MenuControlRegistration GetRegistration()
        {
            // The last path segment must equal the group's Name, which is its type name.
            return new MenuControlRegistration { Index = -1, MenuType = default(MenuControlType), Path = "HomeRibbonTab/RisRibbonGroup" };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // The icon is a relative pack URI resolved from a resource in the NotificationPlugin
            // assembly.
            return new RadRibbonButton { Text = "Poslat zprávu", Size = ButtonSize.Large, LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/NotificationPlugin;component/Images/send_32.png", UriKind.Relative)) };
        }

    }
}
