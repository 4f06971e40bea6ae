// Stand-in for the host GIS program: composes the plug-ins of its folder through MEF, places their
// menu controls on a plain home tab, initializes them and shows their windows. Windows only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GisCore;
using GisCore.ApplicationManager;
using GisCore.PluginInterfaces;

namespace GisHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            application.Startup += (sender, e) =>
            {
                // On the UI thread, so that the plug-ins' collections capture its context.
                var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(Program).Assembly), new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
                var container = new CompositionContainer(catalog);
                var windows = container.GetExportedValues<IPluginWindow>().ToList();
                var controlManager = (ControlManager)container.GetExportedValue<IControlManager>();
                // Shorter paths first, so that a group is placed before the controls placed in it.
                foreach (var menuControl in container.GetExportedValues<MenuControl>().Select(control => new { control, registration = control.Register() }).OrderBy(item => item.registration.Path.Length))
                    controlManager.Place(menuControl.control, menuControl.registration);
                foreach (var plugin in container.GetExportedValues<SinglePlugin>())
                    plugin.Initialized();

                var tabs = new TabControl();
                foreach (var window in windows)
                    tabs.Items.Add(new TabItem { Header = window.Title, Content = window });
                var content = new DockPanel();
                DockPanel.SetDock(controlManager.HomeTab, Dock.Top);
                content.Children.Add(controlManager.HomeTab);
                content.Children.Add(tabs);
                application.MainWindow = new Window { Title = "GisHost", Content = content, Width = 800, Height = 600 };
                application.MainWindow.Show();
            };
            application.Run();
        }
    }

    /// <summary>
    /// Places each menu control by its path: "HomeRibbonTab/" into the home tab, "HomeRibbonTab/Name"
    /// into the control of that name there.
    /// </summary>
    [Export(typeof(IControlManager))]
    public class ControlManager : IControlManager
    {
        private const string HomeRibbonTab = "HomeRibbonTab/";

        private readonly List<MenuControl> _menuControls = new List<MenuControl>();

        public StackPanel HomeTab { get; } = new StackPanel { Orientation = Orientation.Horizontal };

        public void Place(MenuControl menuControl, MenuControlRegistration registration)
        {
            var items = registration.Path == HomeRibbonTab
                ? (IList)HomeTab.Children
                : ((ItemsControl)HomeTab.Children.OfType<FrameworkElement>().First(element => HomeRibbonTab + element.Name == registration.Path)).Items;
            if (registration.Index < 0 || registration.Index > items.Count)
                items.Add(menuControl.Control);
            else
                items.Insert(registration.Index, menuControl.Control);
            _menuControls.Add(menuControl);
        }

        public MenuControl GetMenuControl(Type type)
        {
            return _menuControls.FirstOrDefault(menuControl => menuControl.GetType() == type);
        }
    }

    [Export(typeof(IMapPlugin))]
    public class MapPlugin : IMapPlugin
    {
    }
}
