/*
 * Registers a ribbon group on the home ribbon tab at index 3. Its Name comes from the type name,
 * "RisRibbonGroup", which is the path segment the send button registers under.
 */
using GisCore;
using System.Windows;
using Telerik.Windows.Controls;

namespace NotificationPlugin.MenuItems
{
    public class RisRibbonGroup : MenuControl
    {
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration { Path = "HomeRibbonTab/", Index = 3, MenuType = default(MenuControlType) };
        }
        protected override FrameworkElement GetRegistrationControl()
        {
            return new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Středisko RIS",
                Icon = null
            };
        }
    }
}
